/*
 * One stored name/value pair. The name is fixed when the pair is created, while the string value
 * can be changed later.
 */
using System.Configuration;

namespace FenviLia
{
    /// <summary>
    /// Represent setting
    /// </summary>
    public class Setting
    {
        private readonly string _name;
        private string _value;

        public string Name
        {
            get { return _name; }
        }

        public string Value
        {
            get { return _value;}
            set { _value = value; }
        }

        public Setting(string name, string value)
        {
            _name = name;
            _value = value;
        }
    }
}
