// Stand-in for the Unity 4 engine (assembly UnityEngine), its objects: game objects with their
// components, the parent-relative transform, and the script base classes. No rendering.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in the engine, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(Alive(a), Alive(b)); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		static Object Alive(Object o) { return o is null || o.destroyed ? null : o; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate((GameObject)original, position, rotation);
		}

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj != null) {
				Engine.destroyQueue.Add(obj);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? ((Component)target).gameObject;
			go.keepOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, isAsset;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		/// <summary>Finds an active object by name.</summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(go => !go.destroyed && go.name == name && go.activeInHierarchy);
		}

		/// <summary>Wakes or puts to sleep the scripts of every object whose state in the hierarchy changes.</summary>
		public void SetActive(bool value)
		{
			if (active == value) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy && Engine.IsLive(this)) {
				if (value) {
					Engine.WakeAll(Engine.Tree(this));
				} else {
					Engine.Tree(this).ForEach(go => go.Scripts().ForEach(Engine.Disable));
				}
			}
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) {
					return (T)c;
				}
			}
			return null;
		}

		/// <summary>A script added to a live, active object is awakened at once.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (c is MonoBehaviour && Engine.IsLive(this) && activeInHierarchy) {
				Engine.Wake(c as MonoBehaviour);
			}
			return c;
		}

		/// <summary>The components of this object and of its active children.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.Tree(this)) {
				T c = go.GetComponent<T>();
				if (c != null && (go == this || go.activeInHierarchy)) {
					found.Add(c);
				}
			}
			return found.ToArray();
		}

		/// <summary>Calls the named method, public or not, on every script of this object that has it.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour mb in Scripts()) {
				Engine.Call(mb, methodName, value);
			}
		}

		internal List<MonoBehaviour> Scripts()
		{
			return components.FindAll(c => c is MonoBehaviour && !c.destroyed).ConvertAll(c => (MonoBehaviour)c);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				mb.awoken = mb.started = mb.onEnabled = false;
			}
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;

		/// <summary>Runs the routine up to its first yield now, then on from frame to frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(c);
			Engine.Step(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Holds its pose relative to its parent, so moving a parent moves its children.
	/// </summary>
	public sealed class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform is null ? localPos : parentTransform.rotation * localPos + parentTransform.position; }
			set { localPos = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform is null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParent(value);
				position = p;
				rotation = r;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		internal void SetParent(Transform p)
		{
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
		}

		internal void CopyLocal(Transform from)
		{
			localPos = from.localPos;
			localRot = from.localRot;
		}

		/// <summary>Finds a child by name or by a path such as "JA/balloon", inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.Find(c => !c.destroyed && c.name == part);
				if (t is null) {
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void LookAt(Vector3 worldPosition)
		{
			rotation = Quaternion.LookRotation(worldPosition - position);
		}
	}
}
