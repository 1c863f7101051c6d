/*
 * Validator for Windows Forms window-state settings. It turns Minimized into Normal unless
 * AllowMinimized is set, and it passes other states through without ever clearing IsValid.
 */
using System;
using System.Windows.Forms;

namespace FenviLia
{
    [AttributeUsage(AttributeTargets.Property,
    AllowMultiple = false,
    Inherited = false)]
    public class WindowStateValidatorAttribute : SettingValidatorBaseAttribute
    {
        #region Fields
        private bool _allowMinimized = false;
        #endregion
        #region Properties
        public bool AllowMinimized
        {
            get { return _allowMinimized; }
            set { _allowMinimized = value; }
        }
        #endregion
        #region Inherited Methods
        public override void Validate(ref object value)
        {
            // The cast requires a boxed FormWindowState; a value of any other type throws
            // InvalidCastException.
            FormWindowState state = (FormWindowState)value;
            if (state == FormWindowState.Minimized &&
                !_allowMinimized)
                state = FormWindowState.Normal;
            value = state;
        } 
        #endregion
    }
}
