// A plain stand-in for InstallUtil, the .NET Framework's installer tool, which this machine lacks
// in working form: Mono's installutil never sets an installer's Context and runs Install again on /u.
//
//   InstallUtil.exe [/u] <assembly>
//
// Runs every public Installer of the assembly that carries [RunInstaller(true)], with the
// parameter assemblypath set to the assembly's full path. Install keeps the saved state in
// <assembly>.InstallState; /u reads it back and uninstalls with it.
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

internal static class Program
{
    private static int Main(string[] args)
    {
        // On Unix a full path starts with a slash too, so only these two are taken as options.
        bool uninstall = args.Any(IsUninstallOption);
        string assemblyArg = args.LastOrDefault(a => !IsUninstallOption(a));
        if (assemblyArg == null)
        {
            Console.Error.WriteLine("usage: InstallUtil.exe [/u] <assembly>");
            return 2;
        }

        string assemblyPath = Path.GetFullPath(assemblyArg);
        string statePath = Path.ChangeExtension(assemblyPath, ".InstallState");
        try
        {
            Hashtable states = uninstall ? ReadState(statePath) : new Hashtable();
            foreach (Type type in Assembly.LoadFrom(assemblyPath).GetExportedTypes().Where(IsRunInstaller))
            {
                var installer = (Installer)Activator.CreateInstance(type);
                installer.Context = new InstallContext();
                installer.Context.Parameters["assemblypath"] = assemblyPath;
                if (uninstall)
                {
                    var state = (IDictionary)states[type.FullName];
                    Call(installer, "OnBeforeUninstall", state);
                    installer.Uninstall(state);
                    Call(installer, "OnAfterUninstall", state);
                }
                else
                {
                    var state = new Hashtable();
                    Call(installer, "OnBeforeInstall", state);
                    installer.Install(state);
                    Call(installer, "OnAfterInstall", state);
                    installer.Commit(state);
                    states[type.FullName] = state;
                }
                Console.WriteLine("{0}: {1} done", type.FullName, uninstall ? "uninstall" : "install");
            }

            if (uninstall)
                File.Delete(statePath);
            else
                using (var stream = File.Create(statePath))
                    new BinaryFormatter().Serialize(stream, states);
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e.InnerException != null ? e.InnerException.Message : e.Message);
            return 1;
        }
    }

    private static bool IsUninstallOption(string arg)
    {
        return arg == "/u" || arg == "/uninstall";
    }

    private static bool IsRunInstaller(Type type)
    {
        var attribute = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
        return typeof(Installer).IsAssignableFrom(type) && !type.IsAbstract && attribute != null && attribute.RunInstaller;
    }

    private static Hashtable ReadState(string statePath)
    {
        if (!File.Exists(statePath))
            return new Hashtable();
        using (var stream = File.OpenRead(statePath))
            return (Hashtable)new BinaryFormatter().Deserialize(stream);
    }

    /// <summary>
    /// Installer's own Before/After methods are protected; InstallUtil calls them around each step.
    /// </summary>
    private static void Call(Installer installer, string method, IDictionary state)
    {
        typeof(Installer).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { state });
    }
}
