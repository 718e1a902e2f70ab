// Stand-in for the Firebase Unity SDK's Firebase.RemoteConfig (static API of SDK < 7) (third-party library; not rebuilt, plain working replacement written from the game's calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    /// <summary>One remote-config value.</summary>
    public struct ConfigValue
    {
        private readonly string value;

        internal ConfigValue(string value) { this.value = value; }

        public string StringValue { get { return value ?? string.Empty; } }
    }

    /// <summary>Information about the last fetch.</summary>
    public sealed class ConfigInfo
    {
        internal DateTime fetchTime;

        internal ConfigInfo(DateTime fetchTime) { this.fetchTime = fetchTime; }

        /// <summary>When the last successful fetch finished, in UTC (the Unix epoch before any fetch).</summary>
        public DateTime FetchTime { get { return fetchTime; } }
    }

    /// <summary>
    /// Remote Config without a server: FetchAsync reads the "fetched" values from the file that the
    /// setting FIREBASE_REMOTE_CONFIG names (one key=value per line; no setting or no file means
    /// nothing was fetched; offline it fails). ActivateFetched makes them active; GetValue answers the active value,
    /// else the default from SetDefaults, else "". The game calls this from thread-pool
    /// continuations, so every access is locked. Cleared on Host.OnReset.
    /// </summary>
    public static class FirebaseRemoteConfig
    {
        private static readonly object sync = new object();
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> active = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched = null;
        private static DateTime fetchTime = Epoch;

        static FirebaseRemoteConfig()
        {
            UnityEngine.Host.OnReset += Clear;
        }

        private static void Clear()
        {
            lock (sync)
            {
                defaults = new Dictionary<string, string>();
                active = new Dictionary<string, string>();
                fetched = null;
                fetchTime = Epoch;
            }
        }

        public static void SetDefaults(IDictionary<string, object> defaultValues)
        {
            var copy = new Dictionary<string, string>();
            if (defaultValues != null)
            {
                foreach (KeyValuePair<string, object> kv in defaultValues)
                    copy[kv.Key] = ToConfigString(kv.Value);
            }
            lock (sync) { defaults = copy; }
        }

        /// <summary>Reads the setting's file now; the returned task is already complete. With no
        /// network (UNITY_INTERNET=0) the fetch fails and nothing is fetched.</summary>
        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            if (UnityEngine.Application.internetReachability == UnityEngine.NetworkReachability.NotReachable)
                return Task.FromException(new Exception("Remote Config fetch failed: no network"));
            var values = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("FIREBASE_REMOTE_CONFIG");
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                foreach (string raw in File.ReadAllLines(path))
                {
                    string line = raw.TrimEnd('\r');
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                    int eq = line.IndexOf('=');
                    if (eq <= 0) continue;
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
                }
            }
            lock (sync)
            {
                fetched = values;
                fetchTime = DateTime.UtcNow;
            }
            return Task.CompletedTask;
        }

        /// <summary>Makes the last fetched values active; false when there was nothing new to activate.</summary>
        public static bool ActivateFetched()
        {
            lock (sync)
            {
                if (fetched == null) return false;
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (sync)
            {
                string v;
                if (key != null && active.TryGetValue(key, out v)) return new ConfigValue(v);
                if (key != null && defaults.TryGetValue(key, out v)) return new ConfigValue(v);
                return new ConfigValue(string.Empty);
            }
        }

        public static ConfigInfo Info
        {
            get { lock (sync) { return new ConfigInfo(fetchTime); } }
        }

        private static string ToConfigString(object o)
        {
            if (o == null) return string.Empty;
            if (o is bool) return (bool)o ? "true" : "false";
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }
    }
}
