/*
 * Holds the search criteria and the widths of the name and project columns as properties marked
 * with SettingProperty.
 */
using FenviLia;

namespace ClassMetadataBrowser.UI
{
    public class SettingsState
    {
        [SettingProperty]
        public string Criteria { get; set; }
        [SettingProperty(250)]
        public double NameColumnWidth { get; set; }
        [SettingProperty(160)]
        public double ProjectColumnWidth { get; set; }
    }
}
