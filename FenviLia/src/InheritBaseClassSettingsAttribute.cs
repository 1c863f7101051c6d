/*
 * Class-level switch read when setting properties are collected: with no attribute, or with the
 * flag true, the base type is processed as well; false stops the walk at that class.
 */
using System;

namespace FenviLia
{
    [AttributeUsage(AttributeTargets.Class,
        AllowMultiple = false,
        Inherited = false)]
    public class InheritBaseClassSettingsAttribute:Attribute
    {

        #region Fields
        private bool _inhertiBaseClassSettings = true;
        #endregion
        #region Properties

        public bool InhertiBaseClassSettings
        {
            get { return _inhertiBaseClassSettings; }
            set { _inhertiBaseClassSettings = value; }
        }
        #endregion
    }
}
