// Stand-in for the Unity engine (not the engine itself): the application, its paths and levels,
// PlayerPrefs kept in a file of the host's storage folder, and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		public const string id = "com.example.arlibrary";
		/// <summary>Pages and store links opened (the phone's browser and store are other programs).</summary>
		public static readonly List<string> opened = new List<string>();
		public static bool quitRequested;
		public static bool runInBackground;

		public static string persistentDataPath { get { return Engine.storage + "/Android/data/" + id + "/files"; } }
		public static string dataPath { get { return Engine.package; } }
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void LoadLevel(int index) { Engine.pendingLevel = Engine.LevelName(index); }

		/// <summary>
		/// This stub only records and logs the URL, unlike Unity, which opens it in the device's
		/// browser or store.
		/// </summary>
		public static void OpenURL(string url)
		{
			opened.Add(url);
			Engine.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Engine.Log("Application.Quit");
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		private static string File { get { return Path.Combine(Engine.storage, "playerprefs.json"); } }

		internal static void Load()
		{
			values = System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, JsonElement>();
		}

		/// <summary>
		/// The whole file is written on every set, unlike Unity, which writes PlayerPrefs to disk
		/// on Save or on quit.
		/// </summary>
		private static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static string GetString(string key)
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
		}

		public static int GetInt(string key)
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
		}

		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }

		public static void DeleteKey(string key)
		{
			if (values.Remove(key)) System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
		public static void LogError(object message) { Engine.Log("Error: " + message); }
	}
}
