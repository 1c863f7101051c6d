/*
 * Keeps settings collections in memory, in a dictionary keyed by type name and context joined with
 * an underscore. GetSettings creates an empty collection the first time a key is asked for, so
 * later requests for that key return the same collection.
 */
using System.Collections.Generic;
using FenviLia;

namespace ClassMetadataBrowser.Tests.FenviLia
{
    /// <summary>
    /// A custom settings provider for the tests: it keeps every collection in memory.
    /// </summary>
    public class MemorySettingsProvider : ISettingsProvider
    {
        public readonly Dictionary<string, SettingsCollection> Stored = new Dictionary<string, SettingsCollection>();

        public int Saves { get; private set; }

        public bool IsInitialized { get; private set; }

        public SettingsCollection GetSettings(string typeName, string context)
        {
            SettingsCollection collection;
            if (!Stored.TryGetValue(typeName + "_" + context, out collection))
                Stored[typeName + "_" + context] = collection = new SettingsCollection(typeName, context);
            return collection;
        }

        public void Save()
        {
            // Only counts calls, so tests can check how often Settings saves; nothing is written
            // anywhere.
            Saves++;
        }

        public void InitializeProvider()
        {
            IsInitialized = true;
        }

        public void ResetSettings()
        {
            Stored.Clear();
        }
    }
}
