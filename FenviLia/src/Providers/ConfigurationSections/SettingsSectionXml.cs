/*
 * Element and attribute names shared by SettingsSection's reader and writer, nested to mirror the
 * XML shape. A SettingsSection root holds SettingsCollection elements with typeName and optional
 * context attributes, and each holds Setting elements with a name attribute and a text value.
 */
namespace FenviLia.Providers.ConfigurationSections
{
    internal class SettingsSectionXml
    {
        /// <summary>
        /// Used both as the configuration section name and as the XML root element name, so the two
        /// must stay equal.
        /// </summary>
        public const string SettingsSectionName = "SettingsSection";
        #region Ctors

        public SettingsSectionXml() {
        }
        #endregion

        #region SettingsCollection

        internal class SettingsCollection
        {
            #region Constants

            public const string Tag = nameof(SettingsCollection);

            public const string TypeName = "typeName";

            public const string Context = "context";

            /// <summary>
            /// Paths are relative to the document node, for use with XmlDocument.SelectNodes. For
            /// example, this one evaluates to SettingsSection/SettingsCollection.
            /// </summary>
            public const string XPath = SettingsSectionName + "/" + Tag;
            #endregion

            #region Ctors
            public SettingsCollection() {
            }
            #endregion

            #region Setting

            internal class Setting
            {
                #region Constants

                public const string Tag = nameof(Setting);

                public const string Name = "name";

                public const string XPath = SettingsSectionXml.SettingsCollection.XPath + "/" + Tag;
                #endregion
                #region Ctors
                public Setting() {
                }
                #endregion

            }
            #endregion

        }
        #endregion

    }
}
