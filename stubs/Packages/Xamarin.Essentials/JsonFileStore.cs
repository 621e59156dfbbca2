// Stand-in for Xamarin.Essentials: the key/value JSON file behind Preferences and SecureStorage, kept under
// FileSystem.AppDataDirectory (read again when that folder changes, written on every change).
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// No Xamarin.Essentials class matches this one; on a phone, Preferences and SecureStorage use
    /// the platform's own stores instead of a JSON file.
    /// </summary>
    internal sealed class JsonFileStore
    {
        private readonly string _fileName;
        private readonly object _lock = new object();
        private string _loadedPath;
        private Dictionary<string, JToken> _values = new Dictionary<string, JToken>();

        public JsonFileStore(string fileName)
        {
            _fileName = fileName;
        }

        public bool TryGet(string key, out JToken value)
        {
            lock (_lock)
            {
                return Load().TryGetValue(key, out value);
            }
        }

        public void Set(string key, JToken value)
        {
            lock (_lock)
            {
                Load()[key] = value;
                Save();
            }
        }

        public bool Remove(string key)
        {
            lock (_lock)
            {
                var removed = Load().Remove(key);
                Save();
                return removed;
            }
        }

        private Dictionary<string, JToken> Load()
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, _fileName);
            if (path != _loadedPath)
            {
                _values = File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                    : new Dictionary<string, JToken>();
                _loadedPath = path;
            }
            return _values;
        }

        private void Save()
        {
            File.WriteAllText(_loadedPath, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }
    }
}
