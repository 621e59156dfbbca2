// Stand-in for Xamarin.Essentials: Preferences, kept in preferences.json under FileSystem.AppDataDirectory.
// Setting a string to null removes the key, as on a phone.
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Lacks the library's Set for bool, long, double, float and DateTime, the overloads taking a
    /// shared name, ContainsKey and Clear.
    /// </summary>
    public static class Preferences
    {
        private static readonly JsonFileStore Store = new JsonFileStore("preferences.json");

        public static string Get(string key, string defaultValue) => Get<string>(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Get<bool>(key, defaultValue);

        public static int Get(string key, int defaultValue) => Get<int>(key, defaultValue);

        public static void Set(string key, string value)
        {
            if (value == null)
            {
                Store.Remove(key);
            }
            else
            {
                Store.Set(key, new JValue(value));
            }
        }

        public static void Set(string key, int value) => Store.Set(key, new JValue(value));

        public static void Remove(string key) => Store.Remove(key);

        private static T Get<T>(string key, T defaultValue)
        {
            if (!Store.TryGet(key, out var token) || token == null || token.Type == JTokenType.Null)
            {
                return defaultValue;
            }
            try
            {
                return token.ToObject<T>();
            }
            catch (System.Exception)
            {
                return defaultValue;
            }
        }
    }
}
