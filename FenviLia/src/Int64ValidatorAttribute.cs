/*
 * Checks a value against a long range whose bounds are both inclusive, testing each bound only
 * when the base class's CheckMinimum or CheckMaximum flag allows it; an out-of-range value either
 * throws a SettingsException or is replaced, through the ref parameter, with DefaultValue.
 */
using System;
using System.ComponentModel;

namespace FenviLia
{
    public class Int64ValidatorAttribute : NumericValidatorBaseAttribute
    {
        #region Fields
        long _minValue;
        long _maxValue;

        private Int64 _defaultValue;

        #endregion
        #region Constructors
        /// <summary>
        /// DefaultValue is not set here and stays 0 until assigned.
        /// </summary>
        public Int64ValidatorAttribute(long minValue, long maxValue)
        {
            _maxValue = maxValue;
            _minValue = minValue;
        }
        #endregion
        #region Properties
        public long DefaultValue
        {
            get { return _defaultValue; }
            set { _defaultValue = value; }
        }

        #endregion
        #region Inherited Methods
        public override void Validate(ref object value)        
        {
            // Convert.ToInt64 turns null into 0; with bounds 0 to 10, a value of 10 passes and 11
            // fails.
            Int64 value64 = Convert.ToInt64(value);
            bool inclusive = true;
            if (CheckMaximum && _maxValue < value64)
                inclusive = false;
            if (CheckMinimum && _minValue > value64)
                inclusive = false;
            // Same rule as the Int16 validator: inclusive bounds, then either an exception or
            // DefaultValue.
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
