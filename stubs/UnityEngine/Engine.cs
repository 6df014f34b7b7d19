// Stand-in for the Unity 4 engine (assembly UnityEngine), its host part: scenes, the frame loop and
// the scripts' life cycle, driven by the console start (host/) instead of a phone.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static bool building;
		internal static string levelToLoad;
		internal static long frame;
		static double fixedTime;

		/// <summary>Seconds of game time since scene 0 loaded, 1/60 s a frame.</summary>
		internal static double time { get { return frame / 60.0; } }

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit { get; internal set; }

		public static IReadOnlyList<GameObject> Objects { get { return objects; } }

		/// <summary>Forgets every object, scene, prefab and setting read, as a new start of the phone.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			scenes.Clear();
			Resources.prefabs.Clear();
			PlayerPrefs.Forget();
			Input.SetPointer(Vector3.zero, false);
			Input.Clear();
			levelToLoad = null;
			quit = false;
			frame = 0;
			fixedTime = 0;
		}

		/// <summary>Registers a scene; its index is the order of registration.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Builds objects without waking their scripts, as for a prefab.</summary>
		public static void Build(Action build)
		{
			bool was = building;
			building = true;
			try {
				build();
			} finally {
				building = was;
			}
		}

		/// <summary>Loads scene 0.</summary>
		public static void Start()
		{
			Load(0);
		}

		public static void Frame()
		{
			frame++;
			Starts();
			for (fixedTime += 1 / 60.0; fixedTime >= 0.02 - 1e-9; fixedTime -= 0.02) {
				Each("FixedUpdate", mb => mb.started);
			}
			Each("Update", mb => mb.started);
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner.destroyed || c.owner.gameObject.destroyed) {
					coroutines.Remove(c);
				} else if (c.owner.gameObject.activeInHierarchy && time >= c.resumeAt - 1e-9) {
					Step(c);
				}
			}
			Each("LateUpdate", mb => mb.started);
			while (destroyQueue.Count > 0) {
				Object[] queued = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queued) {
					if (o is GameObject) {
						Destroy(new List<GameObject> { (GameObject)o });
					} else if (!o.destroyed) {
						Component c = (Component)o;
						Disable(c as MonoBehaviour);
						Call(c as MonoBehaviour, "OnDestroy");
						c.destroyed = true;
						c.gameObject.components.Remove(c);
					}
				}
			}
			if (levelToLoad != null) {
				int index = scenes.FindIndex(s => s.Key == levelToLoad);
				levelToLoad = null;
				if (index < 0) {
					Console.WriteLine("Level couldn't be loaded because it is not in the build");
				} else {
					Load(index);
				}
			}
			Input.Clear();
		}

		/// <summary>Start runs before an object's first Update.</summary>
		static void Starts()
		{
			Each("Start", mb => !mb.started && (mb.started = true));
		}

		/// <summary>Calls the method on each enabled script of an active object that passes the test.</summary>
		static void Each(string method, Func<MonoBehaviour, bool> test)
		{
			foreach (GameObject go in objects.ToArray()) {
				foreach (MonoBehaviour mb in go.Scripts()) {
					if (!go.destroyed && go.activeInHierarchy && mb.enabled && mb.awoken && test(mb)) {
						Call(mb, method);
					}
				}
			}
		}

		/// <summary>
		/// Destroys every root object not kept, builds the scene, wakes its active objects and starts
		/// them, so that the scene's first frame is whole when a player sees it.
		/// </summary>
		static void Load(int index)
		{
			Destroy(objects.FindAll(go => go.transform.parent is null && !go.keepOnLoad));
			Application.loadedLevel = index;
			Console.WriteLine("[scene] " + scenes[index].Key);
			int first = objects.Count;
			Build(scenes[index].Value);
			WakeAll(objects.GetRange(first, objects.Count - first));
			Starts();
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			if (original is null) {
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject clone = null;
			Build(() => clone = Clone(original, null));
			clone.name = original.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			WakeAll(Tree(clone));
			return clone;
		}

		static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject go = new GameObject(original.name) { tag = original.tag, active = original.active };
			go.transform.SetParent(parent);
			go.transform.CopyLocal(original.transform);
			for (int i = 1; i < original.components.Count; i++) {
				go.components.Add(original.components[i].CloneFor(go));
			}
			foreach (Transform child in original.transform.children) {
				Clone(child.gameObject, go.transform);
			}
			return go;
		}

		/// <summary>The object and all its children, parents first.</summary>
		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> all = new List<GameObject> { root };
			for (int i = 0; i < all.Count; i++) {
				foreach (Transform child in all[i].transform.children) {
					all.Add(child.gameObject);
				}
			}
			return all;
		}

		/// <summary>OnDisable, then OnDestroy, on the objects and their children; only then are they gone.</summary>
		static void Destroy(List<GameObject> roots)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (GameObject root in roots) {
				if (!root.destroyed) {
					all.AddRange(Tree(root));
				}
			}
			all.ForEach(go => go.Scripts().ForEach(Disable));
			all.ForEach(go => go.Scripts().ForEach(mb => { if (mb.awoken) Call(mb, "OnDestroy"); }));
			foreach (GameObject go in all) {
				go.destroyed = true;
				go.components.ForEach(c => c.destroyed = true);
				objects.Remove(go);
			}
			foreach (GameObject root in roots) {
				root.transform.SetParent(null);
			}
			coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
		}

		internal static bool IsLive(GameObject go)
		{
			return !building && !go.isAsset;
		}

		/// <summary>Wakes the scripts of those objects that are active in the hierarchy.</summary>
		internal static void WakeAll(List<GameObject> gameObjects)
		{
			foreach (GameObject go in gameObjects) {
				if (go.activeInHierarchy) {
					go.Scripts().ForEach(Wake);
				}
			}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.onEnabled && mb.gameObject.activeInHierarchy) {
				mb.onEnabled = true;
				Call(mb, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (mb != null && mb.onEnabled) {
				mb.onEnabled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void Step(Coroutine c)
		{
			try {
				if (!c.routine.MoveNext()) {
					coroutines.Remove(c);
					return;
				}
			} catch (Exception e) {
				coroutines.Remove(c);
				Log(e);
				return;
			}
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = time + (wait != null ? wait.seconds : 1 / 120.0);
		}

		/// <summary>Calls a script's method by name, public or not; an exception is logged and the frame goes on.</summary>
		internal static void Call(MonoBehaviour mb, string name, object value = null)
		{
			if (mb is null) {
				return;
			}
			MethodInfo m = FindMethod(mb.GetType(), name, 1);
			if (m == null || value == null) {
				m = FindMethod(mb.GetType(), name, 0);
			}
			if (m == null) {
				return;
			}
			try {
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Log(e.InnerException);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length == parameters) {
							found = m;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		static void Log(Exception e)
		{
			string[] stack = (e.StackTrace ?? "").Split('\n');
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + stack[0].Trim());
		}
	}
}
