/*
 * A configuration section that keeps settings collections in a list and does its own XML reading
 * and writing. Reading validates the section against an embedded schema and rebuilds one
 * collection per SettingsCollection element from its Setting children. Writing emits the same
 * shape, so output of SerializeSection reads back through DeserializeSection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Configuration;

namespace FenviLia.Providers.ConfigurationSections
{
    class SettingsSection:ConfigurationSection
    {
        #region Fields
        /// <summary>
        /// Searched linearly. Nothing here prevents two entries for the same type and context, and
        /// GetCollection returns the first match.
        /// </summary>
        private List<SettingsCollection> _settings = new List<SettingsCollection>(); 
        #endregion
        #region Methods
        /// <summary>
        /// Both names use exact string equality, so a null context does not match an empty one.
        /// Collections read from a file always carry an empty context when the attribute is absent.
        /// </summary>
        public SettingsCollection GetCollection(string typeName, string contextName)
        {
            foreach (var setting in _settings)
                if (setting.TypeName == typeName &&
                    setting.ContextName == contextName)
                    return setting;
            return null;
        }

        public void AddSettings(SettingsCollection collection)
        {
            _settings.Add(collection);
        }

        /// <summary>
        /// Copies references to the other section's collections, so both sections then share the
        /// same collection objects.
        /// </summary>
        public void AddSettings(SettingsSection section)
        {
            _settings.AddRange(section._settings);
        }

        public void Clear()
        {
            _settings.Clear();
        }
        #endregion

        #region ConfigurationSection

        protected override void DeserializeSection(XmlReader reader)
        {
            ///Create schema and validation handler to check settings file
            XmlDocument document = new XmlDocument();
            // The validation schema is loaded from embedded resource bytes and applies to elements
            // with no namespace.
            document.Schemas.Add(string.Empty, XmlReader.Create(new System.IO.MemoryStream(Resource.SettingsSection)));
            document.Load(reader);
            // The handler throws on the first validation problem, so a bad section stops loading
            // before any collection is added.
            document.Validate(ValidationHandler);
            
            // The XPath is relative to the document node, so it matches SettingsCollection
            // elements directly under the SettingsSection root.
            foreach (XmlNode collectionElement in document.SelectNodes(SettingsSectionXml.SettingsCollection.XPath))
            {
                ///Gets required attribures
                string typeName = collectionElement.Attributes[SettingsSectionXml.SettingsCollection.TypeName].Value;
                // An absent context attribute becomes an empty string, which matches
                // SerializeSection omitting the attribute for a null or empty context.
                string context =
                    collectionElement.Attributes[SettingsSectionXml.SettingsCollection.Context] == null ? 
                    string.Empty :
                    collectionElement.Attributes[SettingsSectionXml.SettingsCollection.Context].Value;
                ///Create new settings collection
                SettingsCollection collection = new SettingsCollection(typeName, context);
                // Appended to any entries already in the list. DeserializeSection does not clear
                // earlier ones.
                _settings.Add(collection);

                // Setting elements are selected relative to the collection element, and each
                // setting's value is its element text.
                foreach (XmlNode settingElement in collectionElement.SelectNodes(SettingsSectionXml.SettingsCollection.Setting.Tag))
                {
                    ///Gets required attributes
                    string name = settingElement.Attributes[SettingsSectionXml.SettingsCollection.Setting.Name].Value;
                    string value = settingElement.InnerText;
                    ///Adds a new setting to collection
                    collection.Add(name, value);
                }
            }

        }

        /// <summary>
        /// The parent element, name and save mode are ignored. The full list is always written
        /// under a root named SettingsSectionName.
        /// </summary>
        protected override string SerializeSection(ConfigurationElement parentElement, string name, ConfigurationSaveMode saveMode)
        {
            ///Creates writer settings
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.Indent = true;
            writerSettings.NewLineOnAttributes = true;
            writerSettings.IndentChars = "    ";
            // The XML declaration is omitted because the output is embedded in an existing
            // configuration file.
            writerSettings.OmitXmlDeclaration = true;
            ///Creates string builder and xml writer to write settings
            StringBuilder sectionBuilder = new StringBuilder();
            XmlWriter writer = XmlWriter.Create(sectionBuilder, writerSettings);
            ///Writing...
            ///Writes root tag
            writer.WriteStartElement(SettingsSectionXml.SettingsSectionName);
            foreach (SettingsCollection collection in _settings)
            {
                ///Writes settings collection tag
                writer.WriteStartElement(SettingsSectionXml.SettingsCollection.Tag);
                ///Writes required attributes
                writer.WriteAttributeString(SettingsSectionXml.SettingsCollection.TypeName, collection.TypeName);
                // Context is written only when non-empty, so a null context and an empty context
                // both read back as empty.
                if(!string.IsNullOrEmpty(collection.ContextName))
                    writer.WriteAttributeString(SettingsSectionXml.SettingsCollection.Context, collection.ContextName);
                foreach (Setting setting in collection)
                {
                    ///Writes setting tag
                    writer.WriteStartElement(SettingsSectionXml.SettingsCollection.Setting.Tag);
                    ///Writes required attributes
                    writer.WriteAttributeString(SettingsSectionXml.SettingsCollection.Setting.Name, setting.Name);
                    // WriteValue escapes markup characters, so the text returns unchanged through
                    // InnerText when read.
                    writer.WriteValue(setting.Value);
                    ///Ends setting tag
                    writer.WriteEndElement();
                }
                ///Ends settings collection tag
                writer.WriteEndElement();
            }
            ///Ends root tag
            writer.WriteEndElement();
            
            // XmlWriter buffers its output, so Flush is needed before the builder is read.
            writer.Flush();
            return sectionBuilder.ToString();
        } 
        #endregion

        #region Private Methods

        /// <summary>
        /// Raised for validation errors and warnings alike. The schema exception is kept as the
        /// inner exception.
        /// </summary>
        private void ValidationHandler(object sender, System.Xml.Schema.ValidationEventArgs e)
        {
            throw new SettingsException(e.Exception, Exceptions.ConfigurationFileValidationFailed, e.Message);
        }
        #endregion
    }
}
