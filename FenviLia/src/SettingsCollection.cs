/*
 * Holds named string settings for one type name and context, keyed by setting name. Providers
 * build and return it, and DbHelper fills it from rows and writes it back.
 */
using System.Collections;
using System.Collections.Generic;

namespace FenviLia
{
	/// <summary>
	/// Strores settings
	/// for some context and type name.
	/// </summary>
	public class SettingsCollection  : IEnumerable<Setting>
	{
		private string _typeName;
		private string _contextName;

		public string ContextName
		{
			get { return _contextName; }
			set { _contextName = value; }
		}

		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}

		private readonly Dictionary<string, Setting> _settings = new Dictionary<string, Setting>();


		public SettingsCollection(string typeName, string contextName)
		{
			_typeName = typeName;
			_contextName = contextName;

		}

		/// <summary>
		/// Reading a missing name returns null instead of throwing. Writing updates the existing
		/// Setting in place or adds a new one.
		/// </summary>
		public string this[string settingName]
		{
			get
			{
				return _settings.ContainsKey(settingName) ? _settings[settingName].Value : null;
			}
			set
			{				
				if (_settings.ContainsKey(settingName))
					_settings[settingName].Value = value;
				else
					_settings.Add(settingName, new Setting(settingName, value));
			}
		}

		public void Remove(string settingName)
		{
			if (_settings.ContainsKey(settingName))
				_settings.Remove(settingName);
		}

		/// <summary>
		/// Unlike the indexer setter, Add throws SettingsException when the name is already
		/// present.
		/// </summary>
		public void Add(string name, string value)
		{
			if (_settings.ContainsKey(name))
				throw new SettingsException(Exceptions.SettingAlreadyExists, name);

			_settings.Add(name, new Setting(name, value));
		}

		/// <summary>
		/// Shares the source's Setting objects rather than cloning them. Passing the collection
		/// itself leaves it empty, because it is cleared before it is enumerated.
		/// </summary>
		public void Copy(SettingsCollection settings)
		{
			_settings.Clear();
			_contextName = settings.ContextName;
			_typeName = settings.TypeName;

			foreach (var s in settings)
			{
				_settings.Add(s.Name, s);
			}

		}

		public IEnumerator<Setting> GetEnumerator()
		{
			foreach (var setting in _settings.Values)
				yield return setting;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
		    return GetEnumerator();
		}
	}
}
