/*
 * Reads and writes a settings collection as string values under a subkey of the given root key.
 * The subkey is named by joining the type name and context name with an underscore. On both read
 * and write it is opened writable, created when missing, and closed afterwards.
 */
using System;
using Microsoft.Win32;

namespace FenviLia.Providers.RegistrySettings
{
    class RegistryHelper
    {
        #region Methods

        public SettingsCollection GetSettings(RegistryKey regKey, string typeName, string contextName)
        {
            SettingsCollection collection = new SettingsCollection(typeName, contextName);
            // For example, type App.MainForm with an empty or null context uses the subkey
            // App.MainForm_.
            RegistryKey settingKey =
                GetRegistry(typeName + "_" + contextName, regKey);
            foreach (string valueName in settingKey.GetValueNames())
                collection.Add(valueName,
                    settingKey.GetValue(valueName).ToString());
            settingKey.Close();

            return collection;
        }

        public void SaveSettings(SettingsCollection collection, RegistryKey regKey)
        {
            RegistryKey settingKey =
                GetRegistry(collection.TypeName + "_" + collection.ContextName, regKey);
            foreach (Setting setting in collection)
            {
                // Existing values are deleted first, so each value is stored as a string kind.
                // Values in the key that the collection does not name are left untouched.
                if (settingKey.GetValue(setting.Name) != null)
                    settingKey.DeleteValue(setting.Name);
                settingKey.SetValue(setting.Name, setting.Value, RegistryValueKind.String);
            }
            settingKey.Close();
        }
        #endregion

        #region Private Methods
        private RegistryKey GetRegistry(string registryKey, RegistryKey root)
        {
            RegistryKey regKey = root.OpenSubKey(registryKey, true);
            if (regKey == null)
                regKey = root.CreateSubKey(registryKey, RegistryKeyPermissionCheck.ReadWriteSubTree);

            return regKey;
        } 
        #endregion
    }
}
