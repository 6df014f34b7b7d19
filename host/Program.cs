using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does the engine's host part on a console. Starts scene 0 on a phone's screen, or on the
/// width, height and dpi that the arguments give, then reads one command a line until the input ends
/// or the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length == 3) {
			Boot(int.Parse(args[0]), int.Parse(args[1]), Number(args[2]));
		} else {
			Boot(720, 1280, 320);
		}
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	/// <summary>A new start of the game: scenes and prefabs registered, scene 0 loaded.</summary>
	public static void Boot(int width, int height, float dpi)
	{
		Engine.Reset();
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		Scenes.Register();
		Engine.Start();
	}

	/// <summary>
	/// press/move/release X Y: the pointer in pixels from the bottom left, one frame each; click NAME:
	/// press and release on an active widget; key Escape; send OBJECT METHOD; wait SECONDS; show.
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
		switch (w.Length == 0 ? "" : w[0]) {
		case "":
			break;
		case "press":
		case "move":
		case "release":
			Pointer(new Vector3(Number(w[1]), Number(w[2]), 0), w[0] != "release");
			break;
		case "click":
			if (target == null || target.GetComponent<UIWidget>() == null) {
				Console.WriteLine("no active widget " + w[1]);
				break;
			}
			Pointer(target.transform.position, true);
			Pointer(target.transform.position, false);
			break;
		case "key":
			Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Engine.Frame();
			break;
		case "send":
			if (target == null) {
				Console.WriteLine("no active object " + w[1]);
				break;
			}
			target.SendMessage(w[2]);
			Engine.Frame();
			break;
		case "wait":
			for (int i = (int)Math.Round(Number(w[1]) * 60); i > 0 && !Engine.quit; i--) {
				Engine.Frame();
			}
			break;
		case "show":
			foreach (GameObject go in Engine.Objects) {
				if (go.transform.parent == null) {
					Show(go.transform, "");
				}
			}
			break;
		default:
			Console.WriteLine("unknown command " + w[0]);
			break;
		}
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static void Pointer(Vector3 position, bool pressed)
	{
		Input.SetPointer(position, pressed);
		Engine.Frame();
	}

	/// <summary>Each active object with its place, turn and state, children indented.</summary>
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeSelf) {
			return;
		}
		StringBuilder s = new StringBuilder(indent + t.name + " at " + t.position);
		if (t.rotation.w < 0.99999f && t.rotation.w > -0.99999f) {
			s.Append(" turn " + t.eulerAngles);
		}
		UISprite sprite = t.GetComponent<UISprite>();
		UIWidget widget = t.GetComponent<UIWidget>();
		Camera camera = t.GetComponent<Camera>();
		Rigidbody body = t.GetComponent<Rigidbody>();
		Renderer renderer = t.GetComponent<Renderer>();
		if (sprite != null) {
			s.Append(" sprite " + sprite.spriteName);
		}
		if (widget != null && widget.bottomAnchor.absolute != 0) {
			s.Append(" bottom anchor " + widget.bottomAnchor.absolute);
		}
		if (camera != null) {
			s.Append(" camera size " + camera.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture) + (camera.enabled ? "" : " off"));
		}
		if (body != null) {
			s.Append(body.isKinematic ? " body kinematic" : " body free");
			if (body.addedTorque != Vector3.zero) {
				s.Append(" torque " + body.addedTorque);
			}
		}
		if (renderer != null) {
			s.Append(" material " + renderer.material.name);
		}
		Console.WriteLine(s);
		for (int i = 0; i < t.childCount; i++) {
			Show(t.GetChild(i), indent + "  ");
		}
	}
}
