// A plain stand-in for Visual Studio, the host that loads the add-in; this machine has no Visual
// Studio. It loads the add-ins that are installed for the user, opens a solution and a file, runs
// one named command, then closes the solution, as Visual Studio does.
//
//   VisualStudio.exe <solution.sln> <command name> [<file to open>]
using System;
using System.Windows.Forms;

namespace VisualStudio
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: VisualStudio.exe <solution.sln> <command name> [<file to open>]");
                return 2;
            }
            Application.EnableVisualStyles();

            var host = new Host(Console.Out);
            host.LoadAddIns();
            host.OpenSolution(args[0]);
            if (args.Length > 2)
                host.OpenFile(args[2]);
            bool handled = host.RunCommand(args[1]);
            host.Shutdown();
            return handled ? 0 : 1;
        }
    }
}
