// Stand-in for the Unity engine's PlayerPrefs (UnityEngine): the phone's saved settings, kept in
// PlayerPrefs.json in the working directory so that the next launch sees what this one saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FILE = "PlayerPrefs.json";

		private class Saved
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		private static Saved saved;

		private static Saved prefs()
		{
			if (saved == null) {
				saved = File.Exists(FILE) ? JsonSerializer.Deserialize<Saved>(File.ReadAllText(FILE)) : new Saved();
			}
			return saved;
		}

		private static void save()
		{
			// Called by every Set and by DeleteAll, so each change reaches the file at once, while
			// Unity holds changes in memory until PlayerPrefs.Save or quitting.
			File.WriteAllText(FILE, JsonSerializer.Serialize(saved));
		}

		public static bool HasKey(string key)
		{
			return prefs().ints.ContainsKey(key) || prefs().strings.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return prefs().ints.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			prefs().strings.Remove(key);
			prefs().ints[key] = value;
			save();
		}

		public static string GetString(string key)
		{
			return prefs().strings.TryGetValue(key, out string value) ? value : string.Empty;
		}

		public static void SetString(string key, string value)
		{
			prefs().ints.Remove(key);
			prefs().strings[key] = value;
			save();
		}

		public static void DeleteAll()
		{
			saved = new Saved();
			save();
		}
	}
}
