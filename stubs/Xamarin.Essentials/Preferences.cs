// Stand-in for Xamarin.Essentials.Preferences: the phone's key/value store, kept in memory for
// as long as the stand-in phone runs.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string Get(string key, string defaultValue)
        {
            return values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            values[key] = value;
        }
    }
}
