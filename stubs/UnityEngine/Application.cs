// Stand-in for the Unity engine: Application, Time, PlayerPrefs, Resources, Debug and Screen.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		internal static string s_LoadedLevel = "";
		public static string loadedLevelName { get { return s_LoadedLevel; } }
		public static void LoadLevel(string name) { Engine.LoadLevel(name, false); }
		public static void LoadLevelAdditive(string name) { Engine.LoadLevel(name, true); }

		/// <summary>Where PlayerPrefs and the server's tables are kept; set by the host, left unset by the tests.</summary>
		public static string persistentDataPath { get; set; } = "";
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// The platform is fixed at Android in this stub, whereas Unity reports the platform the
		/// player is actually running on.
		/// </summary>
		public static RuntimePlatform platform { get; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static int targetFrameRate { get; set; } = 30;
		/// <summary>
		/// The version is fixed at "1.0" here, whereas Unity returns the version set in the
		/// project's player settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		/// <summary>True once the game has asked to quit.</summary>
		public static bool hasQuit { get; private set; }
		/// <summary>
		/// Unlike Unity, which ends the player, this stub keeps running. It only records hasQuit,
		/// sends OnApplicationQuit at once to each live active object, and saves PlayerPrefs.
		/// </summary>
		public static void Quit()
		{
			hasQuit = true;
			foreach (var go in Engine.LiveObjects()) Engine.Send(go, "OnApplicationQuit", null);
			PlayerPrefs.Save();
		}
		internal static void ResetQuit() { hasQuit = false; }
	}

	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// In Unity this is wall-clock time since startup. Here it equals unscaledTime, so it moves
		/// only when Engine steps advance Time.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float fixedDeltaTime { get; } = 0.02f;
		public static float timeScale { get; set; } = 1f;

		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0f; timeScale = 1f; Application.ResetQuit(); }
		internal static void Advance(float seconds)
		{
			unscaledDeltaTime = seconds;
			unscaledTime += seconds;
			deltaTime = seconds * timeScale;
			time += deltaTime;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		/// <summary>
		/// Unity keeps PlayerPrefs in a platform store. This stub writes a tab-separated text file
		/// under persistentDataPath, and with that path empty the values live only in memory.
		/// </summary>
		static string FilePath { get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				s_Values = new Dictionary<string, object>();
				string path = FilePath;
				if (path != null && File.Exists(path))
					foreach (var line in File.ReadAllLines(path))
					{
						var parts = line.Split(new[] { '\t' }, 3);
						if (parts.Length < 3) continue;
						string key = Uri.UnescapeDataString(parts[1]), v = Uri.UnescapeDataString(parts[2]);
						s_Values[key] = parts[0] == "i" ? (object)int.Parse(v) : parts[0] == "f" ? (object)float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : v;
					}
				return s_Values;
			}
		}
		internal static void Reset() { s_Values = null; }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void Save()
		{
			string path = FilePath;
			if (path == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			var lines = new List<string>();
			foreach (var pair in Values)
			{
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string v = pair.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : pair.Value.ToString();
				lines.Add(kind + "\t" + Uri.EscapeDataString(pair.Key) + "\t" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; } = "";
	}

	public static class Resources
	{
		static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		/// <summary>
		/// For a path found nowhere, Unity gives null for every type. Here only a TextAsset request
		/// gives null, and other types get the blank placeholder described below.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (Engine.s_Resources.TryGetValue(path, out var o) && type.IsInstanceOfType(o)) return o;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (var ext in new[] { ".txt", ".json", ".bytes", ".xml", ".csv", "" })
				{
					string file = Path.Combine(Folder, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				}
				if (type == typeof(TextAsset)) return null;
			}
			// missing art: a blank placeholder of the asked type
			if (type == typeof(GameObject) || type == typeof(Object)) return Engine.CreatePrefab(path);
			if (typeof(Component).IsAssignableFrom(type)) return Engine.CreatePrefab(path).AddComponent(type);
			var blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1280 by 720 here, whereas Unity reports the real screen or
		/// window size.
		/// </summary>
		public static int width { get; } = 1280;
		public static int height { get; } = 720;
		public static int sleepTimeout { get; set; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }
}
