using UnityEngine;

/// <summary>
/// Viewport camera controller is meant to be used with UI elements, and works on the same principle as UIStretch.
/// There are two target transforms specified: the top-left corner, and the bottom-right corner. These targets
/// should be located at the top-left and bottom-right corners of where you want your viewport to be. The camera
/// will then be readjusting the rect + orthographicSize values every frame.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen space starts at the bottom left, so the rect's bottom edge comes from
			// bottomRight. On a 1000x500 screen, tl (100,400) and br (600,100) give rect (0.1,
			// 0.2, 0.5, 0.6).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// The camera shows fullSize scaled by the viewport's height fraction, so 0.6 of the
			// screen gives 0.6 * fullSize.
			float orthoSize = fullSize * rect.height;

			// Values are written only when they change, not every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != orthoSize) mCam.orthographicSize = orthoSize;
		}
	}
}
