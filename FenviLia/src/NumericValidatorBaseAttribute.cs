/*
 * Shared switches for numeric range validators. Both bound checks are on by default. An
 * out-of-range value is replaced rather than thrown unless ThrowExceptionOnNotValid is set.
 */
namespace FenviLia
{
    public abstract class NumericValidatorBaseAttribute:SettingValidatorBaseAttribute
    {
        #region Fields
        private bool _checkMinimum = true;
        private bool _checkMaximum = true;
        private bool _throwExceptionOnNotValid;
        #endregion
        #region Properties

        public bool ThrowExceptionOnNotValid
        {
            get { return _throwExceptionOnNotValid; }
            set { _throwExceptionOnNotValid = value; }
        }
        public bool CheckMaximum
        {
            get { return _checkMaximum; }
            set { _checkMaximum = value; }
        }

        public bool CheckMinimum
        {
            get { return _checkMinimum; }
            set { _checkMinimum = value; }
        } 
        #endregion
    }
}
