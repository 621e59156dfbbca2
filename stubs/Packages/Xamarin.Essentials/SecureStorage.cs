// Stand-in for Xamarin.Essentials: SecureStorage, kept (unencrypted) in securestorage.json under
// FileSystem.AppDataDirectory.
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Lacks the library's Remove and RemoveAll.
    /// </summary>
    public static class SecureStorage
    {
        private static readonly JsonFileStore Store = new JsonFileStore("securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Store.TryGet(key, out var token) ? (string)token : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
            {
                throw new System.ArgumentNullException(nameof(value));
            }
            Store.Set(key, new JValue(value));
            return Task.CompletedTask;
        }
    }
}
