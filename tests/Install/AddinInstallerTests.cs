/*
 * Installs and uninstalls the add-in by running InstallUtil.exe under mono, with each test
 * instance working in its own temporary root. The constructor copies the installer assembly and
 * the .AddIn description into a setup folder. RunInstallUtil points XDG_CONFIG_HOME at a config
 * folder under that root, so the installed file lands there, and it fails the test with the tool's
 * output when the exit code is not zero. Dispose deletes the whole root.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using ClassMetadataBrowser.Install;
using Xunit;

namespace ClassMetadataBrowser.Tests.Install
{
    /// <summary>
    /// Runs AddinInstaller through the InstallUtil stand-in, with a temporary configuration home.
    /// </summary>
    public class AddinInstallerTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "addin-installer-" + Guid.NewGuid());
        private readonly string _setupFolder;
        private readonly string _configHome;

        public AddinInstallerTests()
        {
            _setupFolder = Path.Combine(_root, "setup");
            _configHome = Path.Combine(_root, "config");
            Directory.CreateDirectory(_setupFolder);
            // The installer runs from the setup folder, and the test expects the installed
            // description to name ClassMetadataBrowser.dll in that folder.
            File.Copy(typeof(AddinInstaller).Assembly.Location, InstallerPath);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClassMetadataBrowser.AddIn"), Path.Combine(_setupFolder, "ClassMetadataBrowser.AddIn"));
        }

        private string InstallerPath
        {
            get { return Path.Combine(_setupFolder, "ClassMetadataBrowser.Install.dll"); }
        }

        private string InstalledAddinFile
        {
            // Under mono the per-user application data folder resolves beneath XDG_CONFIG_HOME, so
            // the installed description is expected here.
            get { return Path.Combine(_configHome, "Microsoft", "MSEnvShared", "Addins", "ClassMetadataBrowser.AddIn"); }
        }

        private void RunInstallUtil(params string[] args)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InstallUtil.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = _configHome;
            // MONO_IOMAP=all makes mono match file paths without regard to case or to the
            // direction of the slashes.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                // The combined output becomes the assertion message, so a failed run shows what
                // the tool printed.
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, output);
            }
        }

        [Fact]
        public void InstallWritesTheAddinFileAndUninstallRemovesIt()
        {
            RunInstallUtil(InstallerPath);

            Assert.True(File.Exists(InstalledAddinFile));
            // Single fails when the installed description has no Assembly element or has several;
            // its text must be the absolute path in the setup folder.
            var assembly = XDocument.Load(InstalledAddinFile).Descendants().Single(e => e.Name.LocalName == "Assembly");
            Assert.Equal(Path.Combine(_setupFolder, "ClassMetadataBrowser.dll"), assembly.Value);

            // The /u switch runs the uninstall, which must remove the file that the install wrote.
            RunInstallUtil("/u", InstallerPath);

            Assert.False(File.Exists(InstalledAddinFile));
        }

        [Fact]
        public void DescriptionWithoutAddinElementCopiesNothingAndSavesNoState()
        {
            // Overwrites the copied description with one that has no Addin element.
            File.WriteAllText(Path.Combine(_setupFolder, "ClassMetadataBrowser.AddIn"),
                "<Extensibility xmlns=\"http://schemas.microsoft.com/AutomationExtensibility\"><HostApplication /></Extensibility>");

            RunInstallUtil(InstallerPath);

            Assert.False(File.Exists(InstalledAddinFile));
            // The .InstallState file next to the assembly holds a BinaryFormatter Hashtable; the
            // entry for AddinInstaller must be an empty dictionary.
            using (var stream = File.OpenRead(Path.ChangeExtension(InstallerPath, ".InstallState")))
            {
                var states = (Hashtable)new BinaryFormatter().Deserialize(stream);
                Assert.Empty((IDictionary)states[typeof(AddinInstaller).FullName]);
            }
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }
    }
}
