using System;

namespace FenviLia
{
	/// <summary>
	/// Provides validation for Int32 type settings.
	/// </summary>
	/// <remarks>
	/// To work correctly Int32ValidatorAttribute should be applied to Int32 propeties only. 
	/// </remarks>
	public class Int32ValidatorAttribute : NumericValidatorBaseAttribute
	{
		private int _minValue;
		private int _maxValue;

		private int _defaultValue = 0;
		/// <summary>
		/// Gets or sets value, that should
		/// be writed into value of Int32 property 
		/// if validation for it was failed.
		/// By default the value is 0.
		/// </summary>
		public int DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}

		/// <summary>
		/// Creates new instance of Int32ValidatorAttribute class.
		/// </summary>
		/// <param name="minValue">
		/// The minimal value that property can have.
		/// Through this parameter minimal value
		/// will be compared with a current value of target property.
		/// </param>
		/// <param name="maxValue">
		/// The maximum value that property can have.
		/// Through this parameter maximal value
		/// will be compared with a current value of target property.
		/// </param>
		/// <remarks>
		/// If minValue will be larger than maxValue it will be an error.
		/// </remarks>
		public Int32ValidatorAttribute(int minValue, int maxValue)
		{
			_maxValue = maxValue;
			_minValue = minValue;
		}

		/// <summary>
		/// Validates the target Int32 type property.
		/// If target property contain invalid value
		/// then Property value change on DefaultValue
		/// or generates an exception with type SettingsException.
		/// </summary>
		public override void Validate(ref object value)
		{
			// Convert.ToInt32 throws on values that cannot convert to Int32, before any range
			// check runs.
			var current = Convert.ToInt32(value);

			var valid = true;

			// Both bounds are inclusive; a value equal to min or max passes.
			if (CheckMaximum && _maxValue < current)
				valid = false;

			if (CheckMinimum && _minValue > current)
				valid = false;

			if (valid == false)
			{
				if (ThrowExceptionOnNotValid)
					throw new SettingsException(Exceptions.NotValidValue, GetType().FullName);

			    // With ThrowExceptionOnNotValid off, an out-of-range value is silently replaced by
			    // DefaultValue, which itself is not range-checked.
			    value = _defaultValue;
			}
		}
	}
}
