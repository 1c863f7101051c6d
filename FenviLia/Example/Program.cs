using System;
using System.Configuration;

namespace FenviLia.Example
{
    /// <summary>
    /// The settings the example keeps: a name with a default, and a count that must lie in 1..100.
    /// </summary>
    public class ExampleSettings
    {
        [SettingProperty("Guest")]
        public string Name { get; set; }

        [SettingProperty(10)]
        [Int32Validator(1, 100, DefaultValue = 10)]
        public int Count { get; set; }
    }

    /// <summary>
    /// Saves the values given on the command line, if any, through the provider it names, then
    /// loads them into a new object and prints them.
    /// </summary>
    internal static class Program
    {
        private const string Usage = "usage: FenviLia.Example.exe registry|config|database \"<connection string>\" [<name> [<count>]]";

        private static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }

            int next = 1;
            Settings settings;
            switch (args[0])
            {
                case "registry":
                    settings = Settings.GetSettingsWithRegistryProvider();
                    break;
                case "config":
                    settings = Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal);
                    break;
                case "database":
                    if (args.Length < 2)
                    {
                        Console.Error.WriteLine(Usage);
                        return 2;
                    }
                    settings = Settings.GetSettingsWithDataBaseSettingsProvider(args[1]);
                    next = 2;
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }

            if (args.Length > next)
            {
                var saved = new ExampleSettings
                {
                    Name = args[next],
                    Count = args.Length > next + 1 ? int.Parse(args[next + 1]) : 10
                };
                settings.Save(saved);
            }

            var loaded = new ExampleSettings();
            settings.Load(loaded);
            Console.WriteLine("Name = {0}", loaded.Name);
            Console.WriteLine("Count = {0}", loaded.Count);
            return 0;
        }
    }
}
