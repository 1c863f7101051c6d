/*
 * Settings provider that delegates storage to DbSettingsManager, which InitializeProvider creates
 * from the connection string, transaction flag and application name. Each collection handed out by
 * GetSettings is remembered, and every Save writes all of them back.
 */
using System.Collections.Generic;
using FenviLia.Providers.DbSettings;

namespace FenviLia.Providers
{
    class DataBaseSettingsProvider : ISettingsProvider
    {
        #region Fields
        private DbSettingsManager _sManager;
        private string _connection;
        private bool _useTrasaction;
        private string _applicationName;
        /// <summary>
        /// Every GetSettings call appends, including repeated calls for the same type and context,
        /// and Save writes each entry.
        /// </summary>
        private List<SettingsCollection> _loaded = new List<SettingsCollection>();
        #endregion
        #region ISettingsProvider Members
        public DataBaseSettingsProvider(string connection, bool useTransactionWhileSaving, string applicationName)
        {
            _connection = connection;
            _useTrasaction = useTransactionWhileSaving;
            _applicationName = applicationName;
        }


        SettingsCollection ISettingsProvider.GetSettings(string typeName, string context)
        {
            SettingsCollection collection = _sManager.GetSettings(typeName, context);
            _loaded.Add(collection);
            return collection;
        }

        void ISettingsProvider.Save()
        {
            foreach (var col in _loaded)
                _sManager.SaveSettings(col);
        }

        void ISettingsProvider.InitializeProvider()
        {
            // Constructing the manager checks for the settings tables and creates them when
            // missing, so initialization contacts the database.
            _sManager = new DbSettingsManager(_useTrasaction, _applicationName, _connection);
        }

        bool ISettingsProvider.IsInitialized
        {
            get { return _sManager != null; }
        }
        #endregion

        /// <summary>
        /// The collections in _loaded are left as they are, so a later Save writes them again.
        /// </summary>
        void ISettingsProvider.ResetSettings()
        {
            _sManager.ResetSettings();
        }
    }
}
