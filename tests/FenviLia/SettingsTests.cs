/*
 * Exercises the Settings front end with registry, in-memory and configuration-file providers,
 * along with the attributes that decide what gets stored and loaded: defaults, numeric and window
 * validators, base-class inheritance and schema interfaces. The sample classes carry the
 * attributes. Most tests save one instance and load into a new one through a separate Settings
 * object, so the values have to make the round trip through the provider. BoundsForm connects
 * SettingsForm to the in-memory provider so that one form's bounds can be checked on a second
 * form. ConfigurationFileSettingsTests reads the provider's private _config field to find the user
 * configuration file that the provider writes.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenviLia;
using FenviLia.Providers;
using Xunit;

namespace ClassMetadataBrowser.Tests.FenviLia
{
    public class SampleSettings
    {
        /// <summary>
        /// Name loads as Guest both when nothing is stored and when an empty string is stored, as
        /// the custom-provider test shows.
        /// </summary>
        [SettingProperty("Guest")]
        public string Name { get; set; }

        /// <summary>
        /// Count loads as 10 when nothing is stored and, through the validator's DefaultValue, when
        /// the stored value lies outside 1 to 100: a saved 500 loads as 10.
        /// </summary>
        [SettingProperty(10)]
        [Int32Validator(1, 100, DefaultValue = 10)]
        public int Count { get; set; }
    }

    public class RegistrySample
    {
        [SettingProperty("Guest")]
        public string Name { get; set; }
    }

    public class BaseSample
    {
        [SettingProperty]
        public string Inherited { get; set; }
    }

    public class InheritingSample : BaseSample
    {
        [SettingProperty]
        public string Own { get; set; }
    }

    /// <summary>
    /// Set to false, only the settings this class declares are stored: Own is saved and Inherited
    /// is not.
    /// </summary>
    [InheritBaseClassSettings(InhertiBaseClassSettings = false)]
    public class NotInheritingSample : BaseSample
    {
        [SettingProperty]
        public string Own { get; set; }
    }

    public interface IMissingSchema
    {
        [SettingProperty]
        int Missing { get; set; }
    }

    /// <summary>
    /// The schema declares Missing, which the class lacks, so saving this class throws
    /// SettingsException.
    /// </summary>
    [SettingsSchema(typeof(IMissingSchema))]
    public class LacksSchemaProperty
    {
    }

    public interface ITwiceSchema
    {
        [SettingProperty]
        string Name { get; set; }
    }

    /// <summary>
    /// Name is declared both in the schema and on the class, and saving rejects this with
    /// SettingsException.
    /// </summary>
    [SettingsSchema(typeof(ITwiceSchema))]
    public class DefinesPropertyTwice
    {
        [SettingProperty]
        public string Name { get; set; }
    }

    public class ThrowingSample
    {
        /// <summary>
        /// With ThrowExceptionOnNotValid, a stored 11 makes Load throw rather than fall back to a
        /// default.
        /// </summary>
        [SettingProperty]
        [Int32Validator(1, 10, ThrowExceptionOnNotValid = true)]
        public int Count { get; set; }
    }

    public class BoundsForm : SettingsForm
    {
        public MemorySettingsProvider Provider;

        /// <summary>
        /// Returning settings on the test's provider lets the second BoundsForm find the bounds
        /// that the first one stored.
        /// </summary>
        protected override Settings OnSettingsProviderNeeded()
        {
            return Settings.GetSettingsWithCustomProvider(Provider);
        }
    }

    public class SettingsTests
    {
        [Fact]
        public void RegistryProviderSavesAndLoadsAndResets()
        {
            // A unique value means the load can only pass by reading this run's save, not a value
            // left in the registry by an earlier run.
            var name = "registry-" + Guid.NewGuid();
            Settings.GetSettingsWithRegistryProvider().Save(new RegistrySample { Name = name });
            var loaded = new RegistrySample();
            Settings.GetSettingsWithRegistryProvider().Load(loaded);
            Assert.Equal(name, loaded.Name);

            // A unique root key keeps the reset away from the default provider's data; after the
            // reset, the load falls back to the Guest default.
            var root = "FenviLia.Tests." + Guid.NewGuid();
            var settings = Settings.GetSettingsWithCustomProvider(new RegistrySettingsProvider(root));
            settings.Save(new RegistrySample { Name = name });
            settings.SettingsProvider.ResetSettings();
            var afterReset = new RegistrySample();
            Settings.GetSettingsWithCustomProvider(new RegistrySettingsProvider(root)).Load(afterReset);
            Assert.Equal("Guest", afterReset.Name);
        }

        [Fact]
        public void CustomProviderSavesAndLoadsWithDefaultsAndValidators()
        {
            var provider = new MemorySettingsProvider();
            var settings = Settings.GetSettingsWithCustomProvider(provider);

            var fresh = new SampleSettings();
            settings.Load(fresh);
            Assert.Equal("Guest", fresh.Name);
            Assert.Equal(10, fresh.Count);

            settings.Save(new SampleSettings { Name = "Alice", Count = 42 });
            // One Save on Settings leads to exactly one provider Save, even though two properties
            // are written.
            Assert.Equal(1, provider.Saves);
            var loaded = new SampleSettings();
            Settings.GetSettingsWithCustomProvider(provider).Load(loaded);
            Assert.Equal("Alice", loaded.Name);
            Assert.Equal(42, loaded.Count);

            // An empty stored value gives the default; an out-of-range one the validator's default.
            settings.Save(new SampleSettings { Name = string.Empty, Count = 500 });
            loaded = new SampleSettings();
            Settings.GetSettingsWithCustomProvider(provider).Load(loaded);
            Assert.Equal("Guest", loaded.Name);
            Assert.Equal(10, loaded.Count);

            // Saving 11 does not throw; the validator only throws on Load.
            settings.Save(new ThrowingSample { Count = 11 });
            Assert.Throws<SettingsException>(() => Settings.GetSettingsWithCustomProvider(provider).Load(new ThrowingSample()));
        }

        [Fact]
        public void BaseClassSettingsAreInheritedUnlessTurnedOff()
        {
            var provider = new MemorySettingsProvider();
            var settings = Settings.GetSettingsWithCustomProvider(provider);
            settings.Save(new InheritingSample { Inherited = "base", Own = "own" });
            settings.Save(new NotInheritingSample { Inherited = "base", Own = "own" });

            // With no context, the key is the full type name followed by an underscore; the names
            // are sorted because the stored order is not asserted.
            Assert.Equal(new[] { "Inherited", "Own" },
                provider.Stored[typeof(InheritingSample).FullName + "_"].Select(s => s.Name).OrderBy(n => n));
            Assert.Equal(new[] { "Own" },
                provider.Stored[typeof(NotInheritingSample).FullName + "_"].Select(s => s.Name));
        }

        [Fact]
        public void SchemasRejectMissingAndDoubleDefinedProperties()
        {
            var settings = Settings.GetSettingsWithCustomProvider(new MemorySettingsProvider());
            Assert.Throws<SettingsException>(() => settings.Save(new LacksSchemaProperty()));
            Assert.Throws<SettingsException>(() => settings.Save(new DefinesPropertyTwice()));
        }

        [Fact]
        public void NumericValidatorsKeepInclusiveBounds()
        {
            // Each pair holds a validator for the range 1 to 10 with default 5, and a converter to
            // that validator's integer type; without the converter, a boxed Int16 5 would not
            // equal a boxed Int32 5 in Assert.Equal.
            foreach (var pair in new[]
                     {
                         Tuple.Create<NumericValidatorBaseAttribute, Func<object, object>>(new Int16ValidatorAttribute(1, 10) { DefaultValue = 5 }, v => Convert.ToInt16(v)),
                         Tuple.Create<NumericValidatorBaseAttribute, Func<object, object>>(new Int32ValidatorAttribute(1, 10) { DefaultValue = 5 }, v => Convert.ToInt32(v)),
                         Tuple.Create<NumericValidatorBaseAttribute, Func<object, object>>(new Int64ValidatorAttribute(1, 10) { DefaultValue = 5 }, v => Convert.ToInt64(v)),
                     })
            {
                var validator = pair.Item1;
                // Both bounds are inclusive, so 1 and 10 come back unchanged.
                foreach (var inRange in new[] { 1, 10 })
                {
                    object value = pair.Item2(inRange);
                    validator.Validate(ref value);
                    Assert.Equal(pair.Item2(inRange), value);
                }
                // Just outside either bound, 0 or 11, Validate replaces the value with the
                // DefaultValue 5.
                foreach (var outOfRange in new[] { 0, 11 })
                {
                    object value = pair.Item2(outOfRange);
                    validator.Validate(ref value);
                    Assert.Equal(pair.Item2(5), value);
                }
                // Once set to throw, the same validator rejects 11 instead of substituting the
                // default.
                validator.ThrowExceptionOnNotValid = true;
                object tooBig = pair.Item2(11);
                Assert.Throws<SettingsException>(() => validator.Validate(ref tooBig));
            }
        }

        [Fact]
        public void WindowValidatorsBringWindowsBack()
        {
            object state = FormWindowState.Minimized;
            // By default a minimized state becomes Normal; with AllowMinimized the state is kept.
            new WindowStateValidatorAttribute().Validate(ref state);
            Assert.Equal(FormWindowState.Normal, state);
            state = FormWindowState.Minimized;
            new WindowStateValidatorAttribute { AllowMinimized = true }.Validate(ref state);
            Assert.Equal(FormWindowState.Minimized, state);

            using (var form = new Form())
            {
                // A location of -100000, -100000 is replaced by Point.Empty, marks the validator
                // invalid and switches the container form to CenterParent.
                var validator = new WindowLocationValidator { Container = form };
                object location = new Point(-100000, -100000);
                validator.Validate(ref location);
                Assert.Equal(Point.Empty, location);
                Assert.False(validator.IsValid);
                Assert.Equal(FormStartPosition.CenterParent, form.StartPosition);
            }
        }

        [Fact]
        public void SettingsFormRestoresItsBounds()
        {
            var provider = new MemorySettingsProvider();
            // A Manual start position keeps Windows Forms from placing the form itself, so the
            // bounds set below are the ones stored.
            using (var form = new BoundsForm { Provider = provider, StartPosition = FormStartPosition.Manual })
            {
                form.Show();
                form.Bounds = new Rectangle(40, 50, 320, 240);
                form.Close();
            }
            // This form keeps its default start position; the assertions expect the stored bounds
            // to win over it.
            using (var form = new BoundsForm { Provider = provider })
            {
                form.Show();
                Assert.Equal(new Size(320, 240), form.Size);
                Assert.Equal(new Point(40, 50), form.Location);
                form.Close();
            }
        }
    }

    public class ConfigurationFileSettingsTests
    {
        /// <summary>
        /// The file that the provider opens: under Mono, with no entry assembly, it is named after
        /// the assembly that opens it.
        /// </summary>
        private static string UserConfigPath
        {
            get
            {
                var provider = Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal).SettingsProvider;
                // GetField returns null if the field is renamed, and GetValue then throws, so this
                // getter depends on the provider's private field name.
                var config = (Configuration)provider.GetType().GetField("_config", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(provider);
                return config.FilePath;
            }
        }

        [Fact]
        public void ConfigurationFileProviderSavesLoadsAndResets()
        {
            var settings = Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal);
            settings.Save(new SampleSettings { Name = "Carol", Count = 7 });

            var loaded = new SampleSettings();
            Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal).Load(loaded);
            Assert.Equal("Carol", loaded.Name);
            Assert.Equal(7, loaded.Count);

            settings.SettingsProvider.ResetSettings();
            loaded = new SampleSettings();
            Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal).Load(loaded);
            Assert.Equal("Guest", loaded.Name);
        }

        [Fact]
        public void ConfigurationFileThatTheSchemaRejectsIsRefused()
        {
            // The file is written where the provider will open it, and its directory is created
            // first because it may not exist yet.
            var path = UserConfigPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The Setting element here has only a name and text, which the provider's schema must
            // refuse.
            File.WriteAllText(path,
                "<configuration><configSections><section name=\"SettingsSection\" type=\"FenviLia.Providers.ConfigurationSections.SettingsSection, FenviLia\" allowExeDefinition=\"MachineToLocalUser\" /></configSections>" +
                "<SettingsSection><SettingsCollection><Setting name=\"Name\">no type name</Setting></SettingsCollection></SettingsSection></configuration>");
            try
            {
                var error = Assert.ThrowsAny<Exception>(() =>
                    Settings.GetSettingsWithConfigurationFileProvider(ConfigurationUserLevel.PerUserRoamingAndLocal).Load(new SampleSettings()));
                // Either the exception or its inner exception may be the SettingsException; the
                // full exception text becomes the failure message.
                Assert.True(error is SettingsException || error.InnerException is SettingsException, error.ToString());
            }
            finally
            {
                // The file is deleted in finally so that a refused file cannot break later
                // configuration-file loads.
                File.Delete(path);
            }
        }
    }
}
