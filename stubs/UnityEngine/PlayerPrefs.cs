// Stand-in for the Unity engine's saved settings: Save writes them to the file that the environment
// variable PLAYERPREFS names, a "key<tab>value" line each, and the next start reads them back;
// without the variable they live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		static readonly string file = Environment.GetEnvironmentVariable("PLAYERPREFS");
		static readonly Dictionary<string, string> prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) {
			return prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) {
			prefs[key] = value.ToString();
		}

		public static string GetString(string key, string defaultValue = "") {
			return prefs.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
		}

		public static void Save() {
			if(!string.IsNullOrEmpty(file)) {
				File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
			}
		}
	}
}
