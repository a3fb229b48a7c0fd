// Stand-in for the Unity engine: time, input, screen, saved prefs, levels, resources and local
// notifications. Members marked host side are the stand-in's own, not Unity's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }

		internal static void Advance(float delta)
		{
			deltaTime = delta;
			now += delta;
		}
	}

	public enum KeyCode { A, D, O, P, S, W, Escape, Space }

	public struct Touch { }

	public static class Input
	{
		static readonly HashSet<object> held = new HashSet<object>(), before = new HashSet<object>();

		/// <summary>Host side: the touch count, accelerometer and mouse position.</summary>
		public static int touchCount { get; set; }
		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; set; }

		/// <summary>Host side: holds or releases a key; the Down and Up calls see it in the next frame only.</summary>
		public static void SetKey(KeyCode key, bool down) => Set(key, down);
		public static void SetMouseButton(int button, bool down) => Set(button, down);
		static void Set(object button, bool down) { if (down) held.Add(button); else held.Remove(button); }

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
		public static bool GetMouseButtonDown(int button) => held.Contains(button) && !before.Contains(button);
		public static bool GetMouseButtonUp(int button) => !held.Contains(button) && before.Contains(button);
		public static bool anyKeyDown => held.Except(before).Any();

		internal static void EndFrame()
		{
			before.Clear();
			before.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			touchCount = 0;
			acceleration = mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		/// <summary>Set by the host.</summary>
		public static int width = 1280, height = 720;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	/// <summary>Kept in PlayerPrefs.txt beside this assembly: read on first use, written by Save.</summary>
	public static class PlayerPrefs
	{
		public static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string[] line in File.ReadAllLines(FilePath).Select(l => l.Split('\t', 3)))
							values[line[0]] = line[1] == "int" ? int.Parse(line[2]) : line[2];
				}
				return values;
			}
		}

		public static int GetInt(string key) => Values.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static string GetString(string key) => Values.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void SetString(string key, string value) => Values[key] = value;
		public static bool HasKey(string key) => Values.ContainsKey(key);
		public static void DeleteAll() => Values.Clear();
		public static void Save() =>
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + kv.Value));
	}

	public class AsyncOperation
	{
		public bool isDone;
		public bool allowSceneActivation;
	}

	public static class Application
	{
		internal static bool levelToLoad;

		public static string loadedLevelName { get; private set; }
		/// <summary>Host side: every level asked for, in order, and the last URL opened.</summary>
		public static List<string> LevelsLoaded { get; } = new List<string>();
		public static string LastOpenedURL { get; private set; }

		/// <summary>The level holds nothing here: at the end of the frame every object not kept is destroyed.</summary>
		public static void LoadLevel(string name)
		{
			loadedLevelName = name;
			LevelsLoaded.Add(name);
			levelToLoad = true;
		}

		public static void LoadLevelAdditive(string name) => LevelsLoaded.Add(name);
		public static void OpenURL(string url) => LastOpenedURL = url;

		internal static void Reset()
		{
			levelToLoad = false;
			loadedLevelName = LastOpenedURL = null;
			LevelsLoaded.Clear();
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/name.png beside this assembly into a texture of its size; null where there is none.</summary>
		public static Object Load(string name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".png");
			if (!File.Exists(path))
				return null;
			byte[] png = File.ReadAllBytes(path);
			int Read(int at) => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
			return new Texture2D(Read(16), Read(20)) { name = name };
		}
	}

	public class LocalNotification
	{
		public string alertAction;
		public string alertBody;
		public DateTime fireDate;
	}

	/// <summary>The device's scheduler: a list.</summary>
	public static class NotificationServices
	{
		internal static readonly List<LocalNotification> scheduled = new List<LocalNotification>();
		public static LocalNotification[] scheduledLocalNotifications => scheduled.ToArray();
		public static void ScheduleLocalNotification(LocalNotification notification) => scheduled.Add(notification);
	}
}
