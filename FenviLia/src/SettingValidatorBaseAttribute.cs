using System;
using System.ComponentModel;

namespace FenviLia
{
    /// <summary>
    /// Base class for any kinds of validators
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
        AllowMultiple = false,
        Inherited = false)]
    public abstract class SettingValidatorBaseAttribute : Attribute
    {
        #region Fields
        /// <summary>
        /// Starts valid, and only a validator that clears it stops the value from being applied or
        /// saved. The attribute instance may be reused, so a cleared flag can stay cleared.
        /// </summary>
        private bool _isValid = true;
        #endregion
        #region Abstracts
        /// <summary>
        /// Validates setting value
        /// </summary>        
        /// <param name="value">The object to validate</param>
        /// <exception cref="SettingsException">Validation failed</exception>
        public abstract void Validate(ref object value);
        #endregion
        #region Properties
        /// <summary>
        /// Validators are allowed to change this var,
        /// so it will prevent property value saving if value was not valid
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        /// <summary>
        /// The object that contains settings
        /// </summary>
        public object Container
        {
            get;
            set;
        }
        #endregion
    }
}
