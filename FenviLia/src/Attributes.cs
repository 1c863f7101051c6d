using System;

namespace FenviLia
{

	/// <summary>
	/// Enables specyfing SettingsSchema.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class SettingsSchemaAttribute : Attribute
	{
		private readonly Type _schemaType;

		public Type SchemaType
		{
			get { return _schemaType; }
		}

		public SettingsSchemaAttribute(Type schemaType)
		{
			_schemaType = schemaType;
		}
	}

    /// <summary>
    /// Enables marking a property, that have to be saved.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class SettingPropertyAttribute : Attribute
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        private readonly object _defaultValue;
        /// <summary>
        /// If setting is missing in file or registry, it set to the specific default value.
        /// </summary>
        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        /// <summary>
        /// Create new and empty instance of SettingPropertyAttribute
        /// </summary>
        public SettingPropertyAttribute()
        {
        }

        /// <summary>
        /// Creates new instance of attribute, with the specific default value.
        /// </summary>
        /// <param name="defaultValue"></param>
        public SettingPropertyAttribute(object defaultValue)
        {
            _defaultValue = defaultValue;
        }
    }
}
