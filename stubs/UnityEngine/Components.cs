// Stand-in for the Unity 4 engine (assembly UnityEngine), its built-in components: orthographic
// cameras, bodies that keep their fields (no simulation), box colliders for rays, and sounds that are
// printed instead of played.
using System;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera of an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) {
						return c;
					}
				}
				return null;
			}
		}

		float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		/// <summary>A ray along the camera's view from the screen point, in pixels from the bottom left.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = (position.x / Screen.width - rect.x) / rect.width * 2 - 1;
			float vy = (position.y / Screen.height - rect.y) / rect.height * 2 - 1;
			Quaternion q = transform.rotation;
			Vector3 origin = transform.position + q * new Vector3(vx * orthographicSize * aspect, vy * orthographicSize, 0);
			return new Ray(origin, q * Vector3.forward);
		}

		/// <summary>The screen point in pixels, with z the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float vx = (l.x / (orthographicSize * aspect) + 1) / 2, vy = (l.y / orthographicSize + 1) / 2;
			return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, l.z);
		}
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public Vector3 velocity;
		/// <summary>All the torque that AddTorque was given.</summary>
		public Vector3 addedTorque;

		// With no simulation, a body has no rest to be put to or woken from.
		public void Sleep() { }
		public void WakeUp() { }

		public void AddTorque(Vector3 torque) { addedTorque += torque; }
	}

	public class Collider : Component
	{
	}

	/// <summary>Taken as a box aligned with the world's axes around the object's position.</summary>
	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public sealed class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
		{
			return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
		}

		/// <summary>The nearest box of an active object that the ray meets within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			foreach (GameObject go in Engine.objects) {
				BoxCollider box = go.GetComponent<BoxCollider>();
				if (box == null || !go.activeInHierarchy) {
					continue;
				}
				Vector3 c = go.transform.position;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3 && near <= far; i++) {
					float min = c[i] - box.size[i] / 2, max = c[i] + box.size[i] / 2;
					if (Math.Abs(direction[i]) < 1e-6f) {
						if (origin[i] < min || origin[i] > max) {
							near = far + 1;
						}
						continue;
					}
					float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far) {
					maxDistance = near;
					hitInfo = new RaycastHit { distance = near, collider = box };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class Renderer : Component
	{
		public Material material;
	}

	/// <summary>A blank placeholder with a name.</summary>
	public sealed class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	/// <summary>A blank placeholder with a name.</summary>
	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Prints which clip starts or stops.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying) {
				Console.WriteLine("[sound] stop " + clip.name);
			}
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip sound)
		{
			Console.WriteLine("[sound] " + sound.name);
		}
	}
}
