/*
 * Stores settings collections in a custom section of the application configuration file opened at
 * UserLevel. InitializeProvider opens the file and finds or creates the section. GetSettings hands
 * out the section's own collection objects, so changes made to them are what Save writes. Save
 * forces a full write and, if that fails with a configuration error, reopens the file and writes
 * the in-memory collections over it.
 */
using FenviLia.Providers.ConfigurationSections;
using System.Configuration;

namespace FenviLia.Providers
{
    internal class ConfigurationFileSettingsProvider : ISettingsProvider
    {
        #region Fields
        private Configuration _config;
        private SettingsSection _settingsSection;
        /// <summary>
        /// Read only by InitializeProvider, so a change made after initialization takes effect only
        /// when the provider is initialized again.
        /// </summary>
        private ConfigurationUserLevel _userLevel = ConfigurationUserLevel.PerUserRoamingAndLocal; 
        #endregion
        #region Properties
        public ConfigurationUserLevel UserLevel
        {
            get { return _userLevel; }
            set { _userLevel = value; }
        } 
        #endregion
        #region Private Methods
        private SettingsSection AddConfigurationSettingsSection()
        {
            SettingsSection newSection = new SettingsSection();
            // MachineToLocalUser allows the section to be defined in the per-user configuration
            // files as well as the machine and application ones, which the user-level defaults
            // need.
            newSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
            _config.Sections.Add(SettingsSectionXml.SettingsSectionName, newSection);

            return newSection;
        }
        #endregion
        #region ISettingsProvider Members

        /// <summary>
        /// A missing type/context pair is created empty and added to the section. Loading a type
        /// that was never saved thus yields no stored values, and InitializeObject applies
        /// defaults.
        /// </summary>
        SettingsCollection ISettingsProvider.GetSettings(string typeName, string context)
        {
            SettingsCollection setting =
                   _settingsSection.GetCollection(typeName, context);
            if (setting == null)
            {
                setting = new SettingsCollection(typeName, context);
                _settingsSection.AddSettings(setting);
            }

            return setting;
        }

        void ISettingsProvider.Save()
        {
            // ForceSave makes the section write even when the configuration system sees no change,
            // because edits to the collections happen outside its tracked properties.
            _settingsSection.SectionInformation.ForceSave = true;
            try
            {
                _config.Save(ConfigurationSaveMode.Full);
            }
            catch (ConfigurationErrorsException)///Configuration File is not correct. May be it is opened by another application.
            {
                ///Open again, keeping the settings held in memory...
                SettingsSection settingsSection = _settingsSection;
                ((ISettingsProvider)this).InitializeProvider();
                // At this point _settingsSection is the section freshly read by
                // InitializeProvider. It is emptied and refilled with the collections held by the
                // old section, so the in-memory values replace whatever the file contained. A
                // second failure propagates to the caller.
                _settingsSection.Clear();
                _settingsSection.AddSettings(settingsSection);
                _settingsSection.SectionInformation.ForceSave = true;
                ///... and save
                _config.Save(ConfigurationSaveMode.Full);
            }
        }

        void ISettingsProvider.InitializeProvider()
        {
            _config = System.Configuration.ConfigurationManager.OpenExeConfiguration(_userLevel);

            // When the file has no section under this name, a new one is registered so the next
            // save creates it.
            if (_config.Sections[SettingsSectionXml.SettingsSectionName] != null)
                _settingsSection = (SettingsSection)_config.Sections[SettingsSectionXml.SettingsSectionName];
            else
                _settingsSection = AddConfigurationSettingsSection();
        }

        bool ISettingsProvider.IsInitialized
        {
            get { return _config != null && _settingsSection != null; }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Removes all settings
        /// </summary>
        public void ResetSettings()
        {
            // Requires an initialized provider, since _settingsSection is null before
            // InitializeProvider. The cleared section is written immediately.
            _settingsSection.Clear();
            ((ISettingsProvider)this).Save();
        } 
        #endregion
    }
}
