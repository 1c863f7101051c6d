/*
 * Keeps application settings in the Windows registry under SOFTWARE\<root>, in either the current
 * user hive or the local machine hive. InitializeProvider must run first, because reading and
 * saving go through the RegistryHelper it creates. Each GetSettings call opens the root key, reads
 * one collection through the helper and remembers it. Save later writes every remembered
 * collection back under a freshly opened root key.
 */
using System;
using System.Collections.Generic;
using FenviLia.Providers.RegistrySettings;
using Microsoft.Win32;

namespace FenviLia.Providers
{
	/// <summary>
	/// Specifies, where registry root is located.
	/// </summary>
	public enum RegistryFolder
	{
		/// <summary>
		/// HKEY_CURRENT_USER
		/// </summary>
		CurrentUser,

		/// <summary>
		/// HKEY_LOCAL_MACHINE
		/// </summary>
		LocalMachine
	}

	/// <summary>
	/// Provides setting store provider for registry.
	/// </summary>
	public class RegistrySettingsProvider : ISettingsProvider
	{
		private const string _softwareRegistryKeyName = "SOFTWARE";

		private readonly string _settingsRegistryRoot = "SettingsManagerData";
		private RegistryFolder _registryFolder = RegistryFolder.CurrentUser;

	    private RegistryHelper _regHelper;

		public string SettingsRegistryRoot
		{
			get { return _settingsRegistryRoot; }
		}

		public RegistryFolder RegistryFolder
		{
			get { return _registryFolder; }
			set { _registryFolder = value; }
		}

		/// <summary>
		/// Creates new SettingsRegistryprovider. 
		/// </summary>
		public RegistrySettingsProvider(string settingsRegistryRoot)
		{
			_settingsRegistryRoot = settingsRegistryRoot;
		}

        public RegistrySettingsProvider()
        {
        
        }

		/// <summary>
		/// Opens or creates SOFTWARE\&lt;root&gt; with write access on each access; the key is not
		/// cached, and a new handle is opened per call, which the caller closes.
		/// </summary>
		private RegistryKey RootRegistry
		{
			get
			{
				var baseKey = (RegistryFolder == RegistryFolder.CurrentUser)
						? Registry.CurrentUser
						: Registry.LocalMachine;

				var softKey = baseKey.OpenSubKey(_softwareRegistryKeyName, true);
				var settingsKey = softKey.OpenSubKey(_settingsRegistryRoot, true);
				if (settingsKey == null)
					settingsKey = softKey.CreateSubKey(_settingsRegistryRoot, RegistryKeyPermissionCheck.ReadWriteSubTree);
				softKey.Close();


				return settingsKey;
			}
		}

		/// <summary>
		/// Every collection handed out by GetSettings is kept here. Asking twice for the same type
		/// and context adds it twice, and Save writes both in list order.
		/// </summary>
		private readonly List<SettingsCollection> _settings = new List<SettingsCollection>();



		SettingsCollection ISettingsProvider.GetSettings(string typeName, string context)
		{
			try
			{
				var rootRegistry = RootRegistry;
				var collection = _regHelper.GetSettings(rootRegistry, typeName, context);
				rootRegistry.Close();

				_settings.Add(collection);

				return collection;
			}
			catch (Exception ex)
			{
				// Any failure is wrapped in SettingsException with the registry-error message,
				// including a null helper when InitializeProvider was not called.
				throw new SettingsException(ex, Exceptions.ErorrReadingRegistry, ex.Message);
			}
		}
		
		void ISettingsProvider.Save()
		{
			try
			{
				var rootRegistry = RootRegistry;
				foreach(var s in _settings)
					_regHelper.SaveSettings(s, rootRegistry);
				rootRegistry.Close();
			}
			catch (Exception ex)
			{
				throw new SettingsException(ex, Exceptions.ErorrReadingRegistry, ex.Message);
			}
		}

	    void ISettingsProvider.InitializeProvider()
	    {
	        _regHelper = new RegistryHelper();
	    }

	    bool ISettingsProvider.IsInitialized
	    {
            get { return _regHelper != null; }
	    }

		/// <summary>
		/// Deletes every subtree under the root key but keeps the root itself. Errors here are not
		/// wrapped, and _settings is not cleared, so a later Save writes the remembered collections
		/// back.
		/// </summary>
		void ISettingsProvider.ResetSettings()
		{
			var rootRegistry = RootRegistry;
			var keyNames = new List<string>();
			foreach( var key in rootRegistry.GetSubKeyNames())
				keyNames.Add(key);

			foreach (var key in keyNames)
				rootRegistry.DeleteSubKeyTree(key);
			rootRegistry.Close();
		}
	}
}
