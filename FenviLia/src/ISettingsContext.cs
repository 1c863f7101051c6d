namespace FenviLia
{
	/// <summary>
	/// Provides routines to manage application settings.
	/// </summary>
	public interface ISettingsProvider
	{
		/// <summary>
		/// Returns the stored values for one type name and context; the registry provider keeps
		/// each result so Save can write it back.
		/// </summary>
		SettingsCollection GetSettings(string typeName, string context);
		void Save();
		void InitializeProvider();
	    bool IsInitialized { get; }
		void ResetSettings();
	}

	public interface ISettingsContext
	{
		string ContextName { get; }
	}
}
