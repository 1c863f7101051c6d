/*
 * Defines two shared routed UI commands: Close, bound to the Escape key, and Select, bound to the
 * Return key. Both are built once in the static constructor and exposed through read-only
 * properties, so markup and handlers use the same command instances.
 */
using System.Windows.Input;

namespace ClassMetadataBrowser.UI
{
    public class CustomCommands
    {
        private static readonly RoutedUICommand _exitCommand;
        private static readonly RoutedUICommand _enterCommand;

        static CustomCommands()
        {
            var exitGestures = new InputGestureCollection();
            exitGestures.Add(new KeyGesture(Key.Escape));

            _exitCommand = new RoutedUICommand("Close", "ExitCommand", typeof(CustomCommands), exitGestures);

            var enterGestures = new InputGestureCollection();
            enterGestures.Add(new KeyGesture(Key.Return));

            _enterCommand = new RoutedUICommand("Select", "SelectCommand", typeof(CustomCommands), enterGestures);
        }

        public static RoutedUICommand EnterCommand => _enterCommand;

        public static RoutedUICommand ExitCommand => _exitCommand;
    }
}
