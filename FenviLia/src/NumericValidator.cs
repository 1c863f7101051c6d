/*
 * Checks a comparable value type against an optional inclusive lower bound and an optional
 * inclusive upper bound, each enforced only when its factory set it.
 */
using System;

namespace FenviLia
{
	internal class NumericValidator<T> where T : struct, IComparable
	{
		private bool _maxValueSet;
		private bool _minValueSet;
		private T _maxValue;
		private T _minValue;


		/// <summary>
		/// The constructor is private, so instances come only from the three factories, and each
		/// factory decides which bounds are active.
		/// </summary>
		private NumericValidator() { }

		public static NumericValidator<T> GetMaxValidator(T maxValue)
		{
			return new NumericValidator<T>
				{
					_maxValueSet = true, 
					_maxValue = maxValue
				};
		}

		public static NumericValidator<T> GetMinValidator(T minValue)
		{
			return new NumericValidator<T>
				{ 
					_minValue = minValue,
					_minValueSet = true
				};
		}

		/// <summary>
		/// Bounds are inclusive: with GetValidator(1, 10), the values 1 and 10 pass while 0 and 11
		/// fail.
		/// </summary>
		public static NumericValidator<T> GetValidator(T minValue, T maxValue)
		{
			return new NumericValidator<T>
				{ 
					_maxValue = maxValue,
					_minValue = minValue,
					_maxValueSet = true,
					_minValueSet = true
				};
		}

		public bool Validate(T value)
		{
			// CompareTo is only promised to return a sign, not exactly 1 or -1, so the sign is tested.
			if (_maxValueSet && value.CompareTo(_maxValue) > 0)
				return false;

			if (_minValueSet && value.CompareTo(_minValue) < 0)
				return false;

			return true;
		}
	}

}
