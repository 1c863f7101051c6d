using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace FenviLia
{
	/// <summary>
	/// Provides a base class to simplify storing
	/// settings for a custom window.
	/// </summary>
	[SettingsSchema(typeof(SettingsFormSchema))]
	public class SettingsForm : Form, ISettingsContext
	{
		private Size _formSize;

		private Settings _settings;


		private Point FormLocation
		{
			get { return _formLocation; }
			set { _formLocation = value; }
		}

		private Size FormSize
		{
			get { return _formSize; }
			set { _formSize = value; }
		}
		
		private Point _formLocation;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);


			// Settings are loaded after base.OnLoad, so handlers on the Load event still see the
			// designer size and location.
			_settings = OnSettingsProviderNeeded();

			_settings.Load(this, true);

			OnSettingsLoaded();
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Settings are saved before the closing handlers run, so they are saved even if a
			// handler then cancels the close.
			_settings.Save(this);

			base.OnClosing(e);
		}

		/// <summary>
		/// Occurs when a settings provider is needed.
		/// Default is a configuration file settings provider
		/// written to UserConfig directory.
		/// </summary>
		protected virtual Settings OnSettingsProviderNeeded()
		{
			return Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal);
		}

		/// <summary>
		/// Occurs when settings have been loaded.
		/// </summary>
		protected virtual void OnSettingsLoaded()
		{
			// A zero size means nothing was loaded, and the designer size and location stay.
			if (FormSize.Height == 0 && FormSize.Width == 0)
				return;

			Size = FormSize;
			Location = FormLocation;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Only a visible form in the Normal state updates the stored bounds, so minimized or
			// maximized bounds never replace the restore bounds.
			if (Visible && WindowState == FormWindowState.Normal)
				FormSize = Size;

			base.OnSizeChanged(e);
		}

		protected override void OnLocationChanged(EventArgs e)
		{
			if (Visible && WindowState == FormWindowState.Normal)
				FormLocation = Location;

			base.OnLocationChanged(e);
		}

		protected virtual string OnContextNeeded()
		{
			return string.Empty;
		}

		string ISettingsContext.ContextName
		{
			get { return OnContextNeeded(); }
		}
	}
}
