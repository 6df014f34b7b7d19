// Stand-in for the Unity 4 engine (assembly UnityEngine), its services: the application, the screen
// and input that the host sets, time, settings kept in a key=value file, prefabs by name, the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }

	public enum SystemLanguage { English = 10, Japanese = 22 }

	public enum KeyCode { Escape = 27 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static int loadedLevel { get; internal set; }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Japanese where the LANG setting starts with "ja".</summary>
		public static SystemLanguage systemLanguage
		{
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }

		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Engine.quit = true;
		}
	}

	/// <summary>Set by the host; a phone by default.</summary>
	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static float dpi = 320;
		public static int sleepTimeout;
	}

	/// <summary>The pointer and keys of the current frame, set by the host.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool held, down, up;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		/// <summary>Moves the pointer, pressed or not, for the next frame.</summary>
		public static void SetPointer(Vector3 position, bool pressed)
		{
			mousePosition = position;
			down = pressed && !held;
			up = held && !pressed;
			held = pressed;
		}

		public static void PressKey(KeyCode key) { keys.Add(key); }

		internal static void Clear()
		{
			down = up = false;
			keys.Clear();
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60; } }
	}

	/// <summary>Kept in memory; Save writes them to the file that PLAYERPREFS_FILE names (playerprefs.txt by default).</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs;

		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('='))) {
							prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
						}
					}
				}
				return prefs;
			}
		}

		internal static void Forget() { prefs = null; }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			int i;
			return Prefs.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Prefs.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static void Save() { File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The prefab that the host registered under the name, or null.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}

		/// <summary>Takes the object and its children out of the scene and keeps them as a prefab.</summary>
		public static void Add(string path, GameObject prefab)
		{
			foreach (GameObject go in Engine.Tree(prefab)) {
				go.isAsset = true;
				Engine.objects.Remove(go);
			}
			prefabs[path] = prefab;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
