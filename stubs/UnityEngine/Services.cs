// Stand-in for the engine (UnityEngine): time, input, saved prefs, resources, application, logging,
// scenes, analytics, and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0;
			frameCount = 0;
			timeScale = 1f;
		}
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, LeftArrow, RightArrow, UpArrow, DownArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		internal bool overUI;
	}

	/// <summary>
	/// The host presses and releases keys, touches and clicks between frames; a press is "down"
	/// for the frame that follows it, and held until released.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();
		static bool mouseDown;

		public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
		public static void Release(KeyCode key) { held.Remove(key); up.Add(key); }

		/// <summary>A finger goes down; overUI says whether it lands on the UI.</summary>
		public static void BeginTouch(bool overUI = false)
		{
			touches.Clear();
			touches.Add(new Touch { fingerId = 0, phase = TouchPhase.Began, overUI = overUI });
		}
		public static void EndTouch()
		{
			for (int i = 0; i < touches.Count; i++) { Touch t = touches[i]; t.phase = TouchPhase.Ended; touches[i] = t; }
		}
		public static void PressMouse() { mouseDown = true; }

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

		static KeyCode Button(string name)
		{
			// Only "Jump" is set up, mapped to Space as in Unity's default input settings. Other
			// default buttons such as Fire1 or Submit throw here, as a button missing from the
			// input settings does in Unity.
			if (name == "Jump") return KeyCode.Space;
			throw new ArgumentException("Input Button " + name + " is not setup.");
		}
		public static bool GetButtonDown(string name) { return GetKeyDown(Button(name)); }
		public static bool GetButtonUp(string name) { return GetKeyUp(Button(name)); }

		/// <summary>
		/// Only the left button (0) is ever reported down. Unity also reports the right (1) and
		/// middle (2) buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		internal static bool TouchOverUI(int fingerId) { return touches.Any(t => t.fingerId == fingerId && t.overUI); }

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = false;
			touches.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < touches.Count; i++) { Touch t = touches[i]; t.phase = TouchPhase.Stationary; touches[i] = t; }
		}

		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); touches.Clear(); mouseDown = false; }
	}

	/// <summary>Kept in a file under Application.persistentDataPath, written at each change, so that a restart keeps them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;

		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> All
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
						prefs[key] = p[0] == "int" ? int.Parse(value) : (object)value;
					}
				}
				return prefs;
			}
		}

		static void Set(string key, object value)
		{
			All[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(file, All.Select(p => (p.Value is int ? "int" : "string") + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.ToString())));
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return All.TryGetValue(key, out object v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return All.TryGetValue(key, out object v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void DeleteKey(string key) { All.Remove(key); Save(); }
		public static void DeleteAll() { All.Clear(); Save(); }

		/// <summary>Reads the file again, as a new start of the program would.</summary>
		public static void Reload() { prefs = null; }

		/// <summary>Every pref, for the host to print.</summary>
		public static IEnumerable<KeyValuePair<string, object>> Entries { get { return All.OrderBy(p => p.Key, StringComparer.Ordinal); } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class RuntimeAnimatorController : Object { }

	/// <summary>
	/// Text files from the game's Resources folder (next to the build), assets the host registered
	/// under a path (any case), and a blank placeholder for art that no file ships.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>Registers an asset under its path; a GameObject becomes a prefab.</summary>
		public static void Add(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject) ((GameObject)asset).isPrefab = true;
		}

		internal static bool IsAsset(GameObject go) { return assets.ContainsValue(go); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (found != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(found) };
			}
			if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(RuntimeAnimatorController))
			{
				Object blank = (Object)Activator.CreateInstance(type);
				blank.name = Path.GetFileName(path);
				return blank;
			}
			return null;
		}
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		/// <summary>Every log line, as the engine reports it.</summary>
		public static event LogCallback logMessageReceived;

		static string dataPath = Path.Combine(Environment.CurrentDirectory, "PlayerData");

		/// <summary>A setting: the folder that keeps PlayerPrefs.</summary>
		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.Reload(); }
		}

		/// <summary>A setting: the device's network.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		/// <summary>Set by Quit; the host ends the program.</summary>
		public static bool quitRequested { get; private set; }

		public static void Quit()
		{
			quitRequested = true;
			Debug.Print("[application] quit");
		}

		/// <summary>
		/// The stack trace passed to listeners is always empty. Unity passes the stack trace of the
		/// call that logged.
		/// </summary>
		internal static void Log(string message, LogType type) { logMessageReceived?.Invoke(message, "", type); }

		internal static void Reset()
		{
			quitRequested = false;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			platform = RuntimePlatform.LinuxPlayer;
		}
	}

	public static class Debug
	{
		/// <summary>Whether lines are written to the console (the host's output); they always reach logMessageReceived.</summary>
		public static bool console = true;

		internal static void Print(string line, LogType type = LogType.Log)
		{
			if (console) Console.WriteLine(line);
			Application.Log(line, type);
		}

		public static void Log(object message) { Print(Convert.ToString(message)); }
		public static void LogError(object message) { Print(Convert.ToString(message), LogType.Error); }
		public static void LogException(Exception exception) { Print(exception.ToString(), LogType.Exception); }
	}

	public class UnityException : Exception { }

	public class GUIStyle { }

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>The host registers how each scene is built, by its name.</summary>
		public static void AddScene(string sceneName, Action build) { Engine.scenes[sceneName] = build; }

		/// <summary>Loads after the current frame, or at once between frames.</summary>
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public static class Analytics
	{
		/// <summary>
		/// This only prints the event name and always returns Ok. Unity sends the event to its
		/// Analytics service and can return other results, such as when analytics is disabled or
		/// the event is not valid.
		/// </summary>
		public static AnalyticsResult CustomEvent(string customEventName)
		{
			Debug.Print("[analytics] " + customEventName);
			return AnalyticsResult.Ok;
		}
	}
}
