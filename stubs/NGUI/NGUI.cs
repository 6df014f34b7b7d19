// Stand-in for NGUI, the UI plug-in: only the members that the game calls and that the host uses to
// wire buttons. A widget's screen rect is its position and size in pixels; a widget takes input when
// its object has a UIButton or a UIEventTrigger.
using System;
using UnityEngine;

/// <summary>
/// Sends OnPress(true) to the topmost active widget under the pointer, else to fallThrough; on release
/// the same object gets OnPress(false), and OnClick if it is still what lies under the pointer.
/// </summary>
public class UICamera : MonoBehaviour
{
	public static GameObject fallThrough;
	GameObject pressed;

	void Update()
	{
		if (Input.GetMouseButtonDown(0)) {
			pressed = Target(Input.mousePosition);
			if (pressed != null) {
				pressed.SendMessage("OnPress", true);
			}
		}
		if (Input.GetMouseButtonUp(0) && pressed != null) {
			GameObject target = pressed;
			pressed = null;
			target.SendMessage("OnPress", false);
			if (Target(Input.mousePosition) == target) {
				target.SendMessage("OnClick");
			}
		}
	}

	static GameObject Target(Vector3 position)
	{
		UIWidget w = WidgetAt(position);
		return w != null ? w.gameObject : fallThrough;
	}

	/// <summary>Whether a widget that takes input lies under the screen position.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		return WidgetAt(inPos) != null;
	}

	static UIWidget WidgetAt(Vector3 p)
	{
		UIWidget top = null;
		foreach (GameObject go in Engine.Objects) {
			UIWidget w = go.GetComponent<UIWidget>();
			if (w != null && go.activeInHierarchy && (go.GetComponent<UIButton>() != null || go.GetComponent<UIEventTrigger>() != null)
				&& Math.Abs(p.x - go.transform.position.x) <= w.width / 2f && Math.Abs(p.y - go.transform.position.y) <= w.height / 2f) {
				top = w;
			}
		}
		return top;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIWidget : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint bottomAnchor = new AnchorPoint();
	public int width = 100, height = 100;

	public void SetDimensions(int w, int h)
	{
		width = w;
		height = h;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

/// <summary>Runs onClick when clicked; one without a handler only takes the touch.</summary>
public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public Action onClick;

	void OnClick()
	{
		if (onClick != null) {
			onClick();
		}
	}
}

/// <summary>Runs onPress and onRelease with current set to this trigger.</summary>
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public Action onPress, onRelease;

	void OnPress(bool pressed)
	{
		current = this;
		try {
			Action handler = pressed ? onPress : onRelease;
			if (handler != null) {
				handler();
			}
		} finally {
			current = null;
		}
	}
}
