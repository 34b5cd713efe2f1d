// Stand-in for Silverlight's System.IO.IsolatedStorage.IsolatedStorageSettings: the app's key/value
// settings, kept in a file of the app's isolated store on this machine (.NET's IsolatedStorageFile).
// Values are stored as their type name and invariant text, so simple values (numbers, bools, strings)
// come back as the same type.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.IO.IsolatedStorage
{
    /// <summary>
    /// Loads the settings file once, at the first read of ApplicationSettings, into a dictionary
    /// that Save writes back whole, as one tab-separated line of escaped key, type name and
    /// invariant text per setting.
    /// </summary>
    public sealed class IsolatedStorageSettings
    {
        private const string FileName = "__ApplicationSettings";
        private static IsolatedStorageSettings applicationSettings;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        private IsolatedStorageSettings()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    return;
                }
                using (var reader = new StreamReader(store.OpenFile(FileName, FileMode.Open), Encoding.UTF8))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] parts = line.Split('\t');
                        if (parts.Length == 3)
                        {
                            Type type = Type.GetType(parts[1], true);
                            // A value whose type Convert.ChangeType cannot build from text throws
                            // here; Silverlight serializes settings with a data contract
                            // serializer, so it also keeps objects of other serializable types.
                            values[Unescape(parts[0])] = Convert.ChangeType(Unescape(parts[2]), type, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        /// <summary>
        /// Writes every setting to the store.
        /// </summary>
        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var writer = new StreamWriter(store.OpenFile(FileName, FileMode.Create), Encoding.UTF8))
            {
                foreach (KeyValuePair<string, object> entry in values)
                {
                    string text = Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                    writer.WriteLine(Escape(entry.Key) + "\t" + entry.Value.GetType().FullName + "\t" + Escape(text));
                }
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    c = next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next;
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
