// Stand-in for Unity's platform services (Application, PlayerPrefs, Debug, Input, WWW): the data
// folder of a Linux player, preferences kept in a file there, console output in place of the
// device's log and browser, and the tap position the example sets.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        private static string _persistentDataPath;

        public static string companyName { get; } = "DefaultCompany";
        public static string productName { get; } = "Spotdiff";
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // ~/.config/unity3d/<company>/<product>, made on first use; a test may point it elsewhere first.
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                    _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
    }

    /// <summary>Floats kept across runs, one "key=value" line each, in the data folder.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, float> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        private static Dictionary<string, float> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, float>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(l => l.Split('=')))
                            _values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
                    }
                }
                return _values;
            }
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return Values.TryGetValue(key, out float value) ? value : defaultValue;
        }

        internal static void Forget() { _values = null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s, e); }
    }
}
