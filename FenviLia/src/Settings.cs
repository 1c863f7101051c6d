using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.Configuration;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Data.SqlClient;
using FenviLia.Providers.RegistrySettings;
using FenviLia.Providers.DbSettings;
using FenviLia.Providers.ConfigurationSections;
using FenviLia.Providers;
namespace FenviLia
{
    /// <summary>
    /// Settings manager. Helps save and loads settings of any object
    /// The main difference, minimum code set must be written to use it
    /// </summary>
    public sealed class Settings
    {
        #region Fields
        private ISettingsProvider _provider;
        /// <summary>
        /// One ObjectPropertyManager per concrete runtime type, built on first use, so reflection
        /// over a type runs once per Settings instance.
        /// </summary>
        private Dictionary<Type, ObjectPropertyManager> _managers = new Dictionary<Type, ObjectPropertyManager>();
        #endregion
        #region Properties
        /// <summary>
        /// Setting provider. Load from necessery place and save where it does want
        /// </summary>
        public ISettingsProvider SettingsProvider
        {
            get
            {
                // Initialization is deferred to first access, so a provider is opened only when
                // Save or Load first needs it, and a provider assigned through the setter is
                // initialized on first use as well.
                if (!_provider.IsInitialized)
                    _provider.InitializeProvider();

                return _provider;
            }
            set
            {
                _provider = value;
            }
        }
        #endregion
        #region Constructors
        internal Settings(FenviLia.Providers.ConfigurationFileSettingsProvider configProvider)
        {
            _provider = configProvider;
        }
        internal Settings(FenviLia.Providers.DataBaseSettingsProvider dbProvider)
        {
            _provider = dbProvider;
        }

        internal Settings(ISettingsProvider provider)
        {
            _provider = provider;
        }

        #endregion

        #region Static

        /// <summary>
        /// Gets settings with provider that saves settings to registry
        /// </summary>
        public static Settings GetSettingsWithRegistryProvider()
        {
            return new Settings(new RegistrySettingsProvider());
        }

        /// <summary>
        /// Gets settings with custom provider. For example for settings that are stored in ini file
        /// </summary>
        /// <param name="provider">Inherited from ISettingsProvider provider</param>
        public static Settings GetSettingsWithCustomProvider(ISettingsProvider provider)
        {
            return new Settings(provider);
        }
        /// <summary>
        /// Gets settings with configuration file provider
        /// </summary>
        /// <param name="userLevel">user level to store</param>
        public static Settings GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel userLevel)
        {
            return new Settings(new ConfigurationFileSettingsProvider()
            {
                UserLevel = userLevel
            });
        }

        /// <summary>
        /// Gets settings with database settings provider
        /// </summary>
        /// <param name="connectionString">Connection string for load and save settings</param>
        public static Settings GetSettingsWithDataBaseSettingsProvider(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            // Transactions are on by default for database saving.
            return GetSettingsWithDataBaseSettingsProvider(connectionString, true, Assembly.GetCallingAssembly().FullName);
        }

        /// <summary>
        /// Gets settings with database settings provider
        /// </summary>
        /// <param name="connectionString">Connection string for load and save settings</param>
        /// <param name="useTransactionWhenSaving">Enable or disable use transactions while saving</param>
        public static Settings GetSettingsWithDataBaseSettingsProvider(string connectionString, bool useTransactionWhenSaving)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            // GetCallingAssembly must be read here, inside the public overload, so the name
            // belongs to the code that asked for settings. The result is the full assembly name,
            // so saved rows are tied to the assembly version too.
            return GetSettingsWithDataBaseSettingsProvider(connectionString, useTransactionWhenSaving, Assembly.GetCallingAssembly().FullName);
        }
        /// <summary>
        /// Gets settings with database settings provider
        /// </summary>
        /// <param name="connectionString">Connection string for load and save settings</param>
        /// <param name="useTransactionWhenSaving">Enable or disable use transactions while saving</param>
        /// <param name="applicationName">Name of application. It uses to return value for type</param>
        public static Settings GetSettingsWithDataBaseSettingsProvider(string connectionString, bool useTransactionWhenSaving, string applicationName)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            if (string.IsNullOrEmpty(applicationName))
                throw new ArgumentNullException("applicationName");

            DataBaseSettingsProvider provider = new DataBaseSettingsProvider(connectionString, useTransactionWhenSaving, applicationName);
            return new Settings(provider);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Saves all setting specified by SettingPropertyAttribute of target
        /// </summary>
        /// <param name="obj">Target object</param>
        /// <param name="validate">Sets is validation enabled</param>
        public void Save(object obj, bool validate)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            InternalSave(obj, validate);
        }

        /// <summary>
        /// Loads settings and initializes object
        /// </summary>
        /// <param name="obj">Target object</param>
        /// <param name="validate">Sets is validation enabled</param>
        public void Load(object obj, bool validate)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            InternalLoad(obj, validate);
        }

        /// <summary>
        /// Saves all setting specified by SettingPropertyAttribute of target
        /// </summary>
        /// <param name="obj">Target object</param>
        public void Save(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            InternalSave(obj, false);
        }

        /// <summary>
        /// Loads settings and initializes object
        /// </summary>
        /// <param name="obj">Target object</param>
        public void Load(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Loading validates by default, while the one-argument Save does not, so values read
            // back from storage are always checked before they reach the object.
            InternalLoad(obj, true);
        }
        #endregion

        #region Helper Methods
        private void InternalSave(object obj, bool validate)
        {
            var objPropMan = GetManager(obj);
            SettingsCollection settings = objPropMan.CollectSettingValues(obj, validate);
            // Saving reuses the provider's own collection for this type and context and copies the
            // new values into it. The provider then writes every collection it holds in one Save
            // call.
            SettingsCollection current = SettingsProvider.GetSettings(settings.TypeName,
                                                                      settings.ContextName);
            current.Copy(settings);
            SettingsProvider.Save();
        }

        private void InternalLoad(object obj, bool validate)
        {
            var objPropMan = GetManager(obj);
            // The key is the runtime type's full name plus the context name. This must match what
            // CollectSettingValues writes, or a load will not find saved values.
            SettingsCollection settings = SettingsProvider.GetSettings(obj.GetType().FullName,
                                                                                Utils.GetContextName(obj));
            objPropMan.InitializeObject(settings, obj, validate);
        }

        private ObjectPropertyManager GetManager(object obj)
        {
            Type objType = obj.GetType();
            // The dictionary is not locked, so a Settings instance must not be shared across
            // threads without outside locking.
            if (!_managers.ContainsKey(objType))
                _managers.Add(objType, new ObjectPropertyManager(objType));

            return _managers[objType];
        }
        #endregion


    }
}
