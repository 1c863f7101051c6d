/*
 * Binds an application name, connection string and transaction flag to the DbHelper calls, so
 * callers pass only a type and context or a collection. Construction checks for the settings store
 * and creates it when absent, so the database is reached as soon as a manager exists.
 */
namespace FenviLia.Providers.DbSettings
{
    class DbSettingsManager
    {
        #region Fields
        private bool _useTransaction;
        private string _applicationName;
        private string _connectionString;
        #endregion
        #region Ctors
        public DbSettingsManager(bool useTransaction, string applicationName, string connectionString)
        {
            _useTransaction = useTransaction;
            _applicationName = applicationName;
            _connectionString = connectionString;

            if (!SettingsDataBaseExists())
                InitDataBase();
        }


        #endregion
        #region Methods
        /// <summary>
        /// DbHelper takes its arguments in a different order: application, context, then type.
        /// </summary>
        public SettingsCollection GetSettings(string typeName, string context)
        {
            return DbHelper.GetSettingsCollection(_applicationName, context, typeName, _connectionString);
        }

        public void SaveSettings(SettingsCollection collection)
        {
            // The transaction flag given at construction applies to every save.
            DbHelper.SaveSettingsCollection(collection, _applicationName, _connectionString, _useTransaction);
        }

        /// <summary>
        /// Only the connection string is passed, so this call is not narrowed by application name.
        /// </summary>
        public void ResetSettings()
        {
            DbHelper.ResetSettings(_connectionString);
        } 
        #endregion

        #region Private Methods
        private void InitDataBase()
        {
            DbHelper.CreateTable(_connectionString);
        }
        private bool SettingsDataBaseExists()
        {
           return DbHelper.SettingsDataBaseExists(_connectionString);
        } 
        #endregion
    }
}
