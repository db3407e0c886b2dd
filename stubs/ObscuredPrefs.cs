// Stand-in for ACTk's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), which is not served
// here: saved values are kept in memory for the run; a missing key gives the default.
using System.Collections.Generic;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static bool GetBool(string key, bool defaultValue)
        {
            return values.TryGetValue(key, out object value) ? (bool)value : defaultValue;
        }

        public static void SetBool(string key, bool value) { values[key] = value; }

        /// <summary>Forgets every saved value (tests start clean).</summary>
        public static void DeleteAll() { values.Clear(); }
    }
}
