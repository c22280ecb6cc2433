// Stand-in for the Xam.Plugins.Settings package (Refractored.Xam.Settings: CrossSettings, the
// app's key/value preferences). Values are kept in a JSON file in the app's data folder
// (ALDEFEN_APP_DATA, or LocalApplicationData/ALDEFEN), so they survive a restart as on a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Refractored.Xam.Settings.Abstractions;

namespace Refractored.Xam.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue = default(T));

        bool AddOrUpdateValue<T>(string key, T value);

        /// <summary>Removes every stored value.</summary>
        void Clear();
    }
}

namespace Refractored.Xam.Settings
{
    public static class CrossSettings
    {
        static readonly Lazy<ISettings> settings = new Lazy<ISettings>(() => new SettingsImplementation());

        public static ISettings Current => settings.Value;
    }

    /// <summary>Each read loads the file and each write saves it, so every instance sees the same values.</summary>
    public class SettingsImplementation : ISettings
    {
        static readonly object fileLock = new object();

        static string FilePath => Path.Combine(
            Environment.GetEnvironmentVariable("ALDEFEN_APP_DATA")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ALDEFEN"),
            "Settings.json");

        static Dictionary<string, string> Load()
        {
            return File.Exists(FilePath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
        {
            lock (fileLock)
            {
                return Load().TryGetValue(key, out var text) && text != null
                    ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture)
                    : defaultValue;
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (fileLock)
            {
                var values = Load();
                values[key] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                Save(values);
                return true;
            }
        }

        public void Clear()
        {
            lock (fileLock)
            {
                Save(new Dictionary<string, string>());
            }
        }
    }
}
