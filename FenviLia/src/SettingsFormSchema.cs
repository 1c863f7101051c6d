/*
 * Schema for SettingsForm: size, location and window state are marked as settings, and location
 * and state also carry validators.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenviLia
{
	internal interface SettingsFormSchema
	{
		[SettingProperty]
		Size FormSize { get; set; }

		[WindowLocationValidator]
		[SettingProperty]
		Point FormLocation { get; set; }

		[SettingProperty]
		[WindowStateValidator]
		FormWindowState WindowState { get; set; }
	}
}
