/*
 * Settings failure whose message is a format string filled with the given arguments. The second
 * constructor also keeps the causing exception as InnerException.
 */
using System;

namespace FenviLia
{
    /// <summary>
    /// Represent exceptions that generate settings
    /// </summary>
    public class SettingsException:Exception
    {
        public SettingsException(string message, params string []strings):base(string.Format(message, strings))
        { }

        public SettingsException(Exception internalException, string message, params string []strings):base(string.Format(message, strings), internalException)
        { }
    }
}
