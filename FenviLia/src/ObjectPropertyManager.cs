/*
 * Maps one runtime type's setting properties to and from SettingsCollection name/value strings.
 * The constructor walks the type once, along with the schema types named by its attributes and its
 * base chain, and caches each property and its attributes by name. InitializeObject converts
 * stored strings with TypeDescriptor converters, validates them and writes them into an object,
 * and fills unlisted properties with their declared defaults. CollectSettingValues runs the
 * reverse path. Property names must be unique across everything collected, so a name met twice
 * fails construction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;

namespace FenviLia
{
    class ObjectPropertyManager
    {
        #region Const

        /// <summary>
        /// DeclaredOnly keeps each hierarchy level to its own properties. Base classes are read by
        /// the recursion in ProccessType, so inherited members are not collected twice.
        /// </summary>
        private const BindingFlags FlagsToGetAllDeclaredProperties = BindingFlags.DeclaredOnly |
            BindingFlags.NonPublic | BindingFlags.Public |
                                                                     BindingFlags.Instance; 
        #endregion
        #region Fields
        /// <summary>
        /// The only type InitializeObject and CollectSettingValues accept. The check compares types
        /// exactly, so an instance of a subclass is rejected too.
        /// </summary>
        private Type _operatableType;
        /// <summary>
        /// Keyed by property name. Only AddProperty fills this dictionary and
        /// _propertiesAttributes, and it fills them together, so a name present in one is present
        /// in the other.
        /// </summary>
        private Dictionary<string, PropertyInfo> _properties = new Dictionary<string, PropertyInfo>();
        /// <summary>
        /// For properties found on the class itself this holds only SettingPropertyAttribute and
        /// validator attributes. For schema-described properties it holds every custom attribute of
        /// both the schema property and the real property.
        /// </summary>
        private Dictionary<string, object[]> _propertiesAttributes = new Dictionary<string, object[]>();
        #endregion
        #region Ctors
        public ObjectPropertyManager(Type objType)
        {
            if (objType == null)
                throw new ArgumentNullException("objType");
            _operatableType = objType;
            ProccessType(objType);
        } 

        #endregion
        #region Methods
        /// <summary>
        /// Stored values win over defaults. Each stored name that matches a cached property is
        /// converted and set. Every cached property with no stored entry then gets its attribute
        /// default. Stored names with no matching property are ignored. obj must not be null.
        /// </summary>
        public void InitializeObject(SettingsCollection settings, object obj, bool validate)
        {
            if (obj.GetType() != _operatableType)
                throw new SettingsException(Exceptions.InternalErrorTypesNotEquals);
            List<string> loadedProperties = new List<string>();
            foreach (var setting in settings)
            {
                // The name is recorded even if validation later rejects the value. Such a property
                // therefore keeps its current value instead of receiving the default in the second
                // loop.
                loadedProperties.Add(setting.Name);
                /// Sets property value from user type settings if is it exists
                /// or ignores
                if (_properties.ContainsKey(setting.Name))
                {
                    TypeConverter converter = GetConverter(_properties[setting.Name].PropertyType);
                    // Invariant-culture parsing matches the ConvertToInvariantString used when
                    // saving, so values round-trip regardless of the current culture.
                    object convertedValue = converter.ConvertFromInvariantString(setting.Value);
                    // A null or empty-string result falls back to the attribute default, so a
                    // string property stored empty is loaded with its default instead.
                    if (convertedValue == null || (convertedValue is string && string.IsNullOrEmpty(Convert.ToString(convertedValue))))
                        convertedValue = GetDefault(_properties[setting.Name]);
                    // Reset for each setting because ValidateValue only ever clears it.
                    bool isValid = true;
                    if(validate)
                        ValidateValue(_properties[setting.Name], ref convertedValue, obj, ref isValid);
                    if(isValid)
                        _properties[setting.Name].SetValue(
                            obj,
                            convertedValue, null);
                }
            }

            // Defaults are applied only when non-null, so a property without a default keeps what
            // the object already holds. The default is set as-is without conversion, so its
            // runtime type must be assignable to the property type.
            foreach (var propName in _properties.Keys)
                /// Sets default values of those properties
                /// that doesnt exist in settings
                if (!loadedProperties.Contains(propName))
                {
                    object value = GetDefault(_properties[propName]);
                    if (value != null)
                    {

                        bool isValid = true;
                        if (validate)
                            ValidateValue(_properties[propName], ref value, obj, ref isValid);
                        if (isValid)
                            _properties[propName].SetValue(
                                    obj,
                                    value, null);
                    }
                }
                    
        }

        /// <summary>
        /// Reads every cached property, optionally validates it, and returns the values as
        /// invariant strings in a new collection tagged with the full type name and the object's
        /// context name. A property whose validation clears IsValid is left out. A value replaced
        /// by a validator changes only the saved string, not the object's property.
        /// </summary>
        public SettingsCollection CollectSettingValues(object obj, bool validate)
        {
            if (obj.GetType() != _operatableType)
                throw new SettingsException(Exceptions.InternalErrorTypesNotEquals);

            SettingsCollection settings = new SettingsCollection(_operatableType.FullName, Utils.GetContextName(obj));

            foreach (string propertyName in _properties.Keys)
            {
                object value = _properties[propertyName].GetValue(obj, null);
                bool isValid = true;
                if(validate)
                    ValidateValue(_properties[propertyName], ref value, obj, ref isValid);
                if (isValid)
                {
                    TypeConverter converter = GetConverter(_properties[propertyName].PropertyType);
                    string convertedValue = converter.ConvertToInvariantString(value);
                    settings.Add(propertyName, convertedValue);
                }
            }
            return settings;
        }

        #endregion

        #region Private/Internal Methods

        /// <summary>
        /// Schema properties are added before the type's own declared ones. A property that a
        /// schema describes and the class also marks with SettingPropertyAttribute is therefore
        /// added twice and hits the duplicate-name error.
        /// </summary>
        private void ProccessType(Type objType)
        {
            PropertyInfo[] properties =
                objType.GetProperties(FlagsToGetAllDeclaredProperties);

            ProccessSchemas(objType);

            foreach (PropertyInfo info in properties)
            {
                SettingPropertyAttribute spAttr =
                    Utils.GetAttribute<SettingPropertyAttribute>(info);
                if (spAttr != null)
                {
                    // Only SettingPropertyAttribute and validator attributes are kept for
                    // class-declared properties. Any other attribute on them is not consulted
                    // later.
                    List<object> attrs = new List<object>();
                    attrs.AddRange(info.GetCustomAttributes(typeof(SettingPropertyAttribute), false));
                    attrs.AddRange(info.GetCustomAttributes(typeof(SettingValidatorBaseAttribute), false));
                    AddProperty(info, attrs.ToArray());
                }
            }
            ///Reading of base types now
            {
                var attr = Utils.GetAttribute<InheritBaseClassSettingsAttribute>(objType);
                // The recursion ends at object, whose BaseType is null. Base classes are processed
                // with the same rules, including their own schemas and their own
                // InheritBaseClassSettings attribute.
                bool ineriteBase = attr == null || attr.InhertiBaseClassSettings;
                if (ineriteBase && objType.BaseType != null)
                    ProccessType(objType.BaseType);

            }
        }

        /// <summary>
        /// The loop keeps the last SettingPropertyAttribute found. For a schema-described property
        /// the real property's attribute comes after the schema's, so its default wins when both
        /// are present. Returns null when there is none.
        /// </summary>
        private object GetDefault(PropertyInfo property)
        {
            SettingPropertyAttribute attribute = null;
            foreach (object attr in _propertiesAttributes[property.Name])
                if (attr is SettingPropertyAttribute)
                    attribute = (attr as SettingPropertyAttribute);

            if (attribute == null)
                return null;
            return attribute.DefaultValue;
        }

        /// <summary>
        /// Runs every validator attribute on the property in cached order, and each one sees the
        /// value the previous one may have replaced. isValid only moves from true to false, so one
        /// failing validator excludes the value even if later ones pass. The attribute instances
        /// are cached for the manager's lifetime, so Container and any IsValid a validator leaves
        /// behind carry into later calls.
        /// </summary>
        private void ValidateValue(PropertyInfo property, ref object value, object valueContainer, ref bool isValid)
        {
            foreach (object attr in _propertiesAttributes[property.Name])
                if (attr is SettingValidatorBaseAttribute)
                {
                    SettingValidatorBaseAttribute validator = (SettingValidatorBaseAttribute)attr;
                    validator.Container = valueContainer;
                    try
                    {
                        validator.Validate(ref value);
                        if(isValid)
                            isValid = validator.IsValid;
                    }
                    catch (SettingsException e)
                    {
                        // Only SettingsException is wrapped, with the declaring type and property
                        // name added. Other exception types from a validator propagate unchanged.
                        throw new SettingsException(Exceptions.ValidatorFailed,
                            property.DeclaringType + ", " + property.Name, e.Message);
                    }
                }
        }

        /// <summary>
        /// Values are read and written with no index arguments, so a setting property needs both
        /// accessors, of any visibility, and must not be an indexer.
        /// </summary>
        private void ValidateProperty(PropertyInfo prop)
        {
            if (!Utils.HasGetter(prop))
                throw new SettingsException(Exceptions.PropertyMustHaveGetAccessor, prop.Name);
            if (!Utils.HasSetter(prop))
                throw new SettingsException(Exceptions.PropertyMustHaveSetAccessor, prop.Name);
            if (Utils.IsIndexer(prop))
                throw new SettingsException(Exceptions.IndexersArNotSopported, prop.Name);
        }

        /// <summary>
        /// A property type needs a converter that turns it to and from a string for its setting to
        /// round-trip.
        /// </summary>
        private TypeConverter GetConverter(Type type)
        {
            TypeConverter cnv = TypeDescriptor.GetConverter(type);
            if (cnv == null)
                throw new SettingsException(Exceptions.ConverterForTypeNotFound,
                    type.FullName);
            return cnv;
        }

        /// <summary>
        /// Keys are plain property names. The same name found at two hierarchy levels, or in a
        /// schema and on the class, throws instead of overwriting.
        /// </summary>
        private void AddProperty(PropertyInfo prop, object[] propertyAttributes)
        {
            ValidateProperty(prop);
            if (_properties.ContainsKey(prop.Name))
                throw new SettingsException(Exceptions.PropertyDefinedDoubleTimes,
                    prop.Name);
            _properties.Add(prop.Name, prop);
            _propertiesAttributes.Add(prop.Name, propertyAttributes);
        }

        /// <summary>
        /// Each SettingsSchemaAttribute names a separate type. Its properties marked with
        /// SettingPropertyAttribute describe settings of objType. The matching property is looked
        /// up by name on objType, public or not and possibly inherited, and the attributes of both
        /// are merged with the schema's first. A schema property with no counterpart throws.
        /// </summary>
        private void ProccessSchemas(Type objType)
        {
            foreach (SettingsSchemaAttribute schemaAttr in
                Utils.GetAttributes<SettingsSchemaAttribute>(objType))
            {
                PropertyInfo[] schemaProperties =
                    schemaAttr.SchemaType.GetProperties(FlagsToGetAllDeclaredProperties);

                foreach (PropertyInfo info in schemaProperties)
                {
                    SettingPropertyAttribute spAttr =
                        Utils.GetAttribute<SettingPropertyAttribute>(info);
                    if (spAttr != null)
                    {   
                        PropertyInfo sourcePropInfo =
                            objType.GetProperty(info.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (sourcePropInfo == null)
                            throw new SettingsException(Exceptions.PropertyDefinedInSchemaNotFound,
                                info.Name, schemaAttr.SchemaType.FullName, objType.FullName);

                        List<object> attrs = new List<object>();
                        attrs.AddRange(info.GetCustomAttributes(false));
                        attrs.AddRange(sourcePropInfo.GetCustomAttributes(false));
                        
                        AddProperty(sourcePropInfo, attrs.ToArray());
                    }
                }
            }
        } 
        #endregion
    }
}
