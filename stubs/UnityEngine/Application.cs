// Stand-in for Unity's Application, PlayerPrefs, Resources and Debug: records and stores kept for the run.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// Scenes are not rebuilt: loading a level or opening a URL only records what was asked.
	public static class Application
	{
		public static string requestedLevel;   // last LoadLevel name, or the index as a string
		public static string openedURL;
		public static int loadedLevel { get; set; }
		public static string loadedLevelName { get; set; } = "";

		public static void LoadLevel(string name) { requestedLevel = name; }
		public static void LoadLevel(int index) { requestedLevel = index.ToString(); }
		public static void OpenURL(string url) { openedURL = url; }

		internal static void Reset()
		{
			requestedLevel = null;
			openedURL = null;
			loadedLevel = 0;
			loadedLevelName = "";
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// What the host registered under the path (Engine.Register), or null.
		public static Object Load(string path)
		{
			Object asset;
			return assets.TryGetValue(path, out asset) && asset != null ? asset : null;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
