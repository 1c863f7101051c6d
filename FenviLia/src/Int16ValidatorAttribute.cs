/*
 * Range-checks a setting value as a 16-bit integer against bounds given to the constructor. It
 * follows the base class's minimum and maximum switches, and on failure it either throws or
 * substitutes DefaultValue.
 */
using System;
using System.ComponentModel;

namespace FenviLia
{
    public class Int16ValidatorAttribute : NumericValidatorBaseAttribute
    {
        #region Fields
        private Int16 _minValue;
        private Int16 _maxValue;
        private Int16 _defaultValue;

        #endregion
        #region Properties
        public short DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        #endregion
        #region Constructors
        public Int16ValidatorAttribute(short minValue, short maxValue)
        {
            _maxValue = maxValue;
            _minValue = minValue;
        }

        #endregion
        #region Inherited Methods
        /// <summary>
        /// Bounds are inclusive. With min 1 and max 10, a value of 10 passes and 11 fails.
        /// Convert.ToInt16 throws OverflowException for values outside the Int16 range before any
        /// bound is checked, and that exception is not a SettingsException.
        /// </summary>
        public override void Validate(ref object value)        
        {
            Int16 value16 = Convert.ToInt16(value);
            bool inclusive = true;
            if (CheckMaximum && _maxValue < value16)
                inclusive = false;
            if (CheckMinimum && _minValue > value16)
                inclusive = false;
            // When not throwing, the value is replaced by DefaultValue, which is zero unless set.
            // IsValid is left untouched, so the substituted value is still written.
            if (!inclusive)
                if (ThrowExceptionOnNotValid)
                    throw new SettingsException(Exceptions.NotValidValue,
                        GetType().FullName);
                else
                    value = DefaultValue;
        }
        #endregion
    }
}
