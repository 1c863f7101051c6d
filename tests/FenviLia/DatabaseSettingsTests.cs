/*
 * Runs the database settings provider end to end against a server process that each test instance
 * starts for itself. The constructor picks a free loopback port, starts SqlServer.exe under mono
 * with that port and a new data folder, waits for the process's first output line and then builds
 * the connection string. The test saves, reads back, overwrites and resets the settings, checking
 * the tables directly with SqlClient. Dispose kills the process and deletes its folder.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using FenviLia;
using Xunit;

namespace ClassMetadataBrowser.Tests.FenviLia
{
    /// <summary>
    /// The database provider against the SQL Server stand-in, started on a free port with its data
    /// in a temporary folder.
    /// </summary>
    public sealed class DatabaseSettingsTests : IDisposable
    {
        private readonly string _dataFolder = Path.Combine(Path.GetTempPath(), "sqlserver-" + Guid.NewGuid());
        private readonly Process _server;
        private readonly string _connectionString;

        public DatabaseSettingsTests()
        {
            // Binding to port 0 makes the OS choose a free port; the listener is stopped at once
            // so that the server process can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlServer.exe"), port, _dataFolder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // ReadLine blocks until the server prints its first line, so the test only connects
            // once the server reports that it is listening.
            Assert.StartsWith("listening", _server.StandardOutput.ReadLine());
            // Pooling=false makes disposing a SqlConnection close it for real, so no pooled
            // connection is left open to the process that Dispose kills.
            _connectionString = string.Format("Data Source=127.0.0.1,{0};Initial Catalog=Settings;User ID=sa;Password=sa;Pooling=false", port);
        }

        [Fact]
        public void DatabaseProviderSavesReplacesLoadsAndResets()
        {
            var settings = Settings.GetSettingsWithDataBaseSettingsProvider(_connectionString);
            settings.Save(new SampleSettings { Name = "Dana", Count = 5 });
            using (var connection = new SqlConnection(_connectionString))
            using (var command = new SqlCommand("SELECT [ApplicationName] FROM [FenviLia_Sections]", connection))
            {
                connection.Open();
                // The provider records the saving assembly's full name in the sections table;
                // ExecuteScalar returns the first column of the first row.
                Assert.Equal(typeof(DatabaseSettingsTests).Assembly.FullName, command.ExecuteScalar());
            }
            var loaded = new SampleSettings();
            // A new Settings object does the load, so the values must come from the database and
            // not from the object that saved them.
            Settings.GetSettingsWithDataBaseSettingsProvider(_connectionString).Load(loaded);
            Assert.Equal("Dana", loaded.Name);
            Assert.Equal(5, loaded.Count);

            // Saving the same type again replaces the stored values: the load below expects Eve
            // and 6, not Dana and 5.
            Settings.GetSettingsWithDataBaseSettingsProvider(_connectionString).Save(new SampleSettings { Name = "Eve", Count = 6 });
            loaded = new SampleSettings();
            Settings.GetSettingsWithDataBaseSettingsProvider(_connectionString).Load(loaded);
            Assert.Equal("Eve", loaded.Name);
            Assert.Equal(6, loaded.Count);

            // The reset must drop both tables; OBJECT_ID with type 'U' yields NULL for a missing
            // user table, which the reader returns as DBNull.
            settings.SettingsProvider.ResetSettings();
            using (var connection = new SqlConnection(_connectionString))
            using (var command = new SqlCommand("SELECT OBJECT_ID('[FenviLia_Sections]', 'U') Sections, OBJECT_ID('[FenviLia_Settings]', 'U') Settings", connection))
            {
                connection.Open();
                using (var reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(DBNull.Value, reader["Sections"]);
                    Assert.Equal(DBNull.Value, reader["Settings"]);
                }
            }
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes the process release the data folder before the folder
            // is deleted recursively.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_dataFolder, true);
        }
    }
}
