using UnityEngine;

/// <summary>
/// Works like Domino, but debut picks a colour from an array of materials and hands the domino to
/// physics at once. The new Rigidbody is non-kinematic, so there is no separate movable step.
/// </summary>
public class DominoForEasy : MonoBehaviour
{	
	public Material transMaterial;
	public Material[] normalMaterial;
	public Material firstMaterial;

	private Vector3 firstPos;
	private Vector3 firstAngle;
	public bool isFirstDomino;

	void Start ()
	{	
		setFirstPos (transform.position);
		setFirstAngle (transform.eulerAngles);
		renderer.material = transMaterial;
		name = "Domino";
	}

	public void setFirstPos (Vector3 pos)
	{
		transform.position = pos;
		firstPos = pos;
	}

	public void setFirstAngle (Vector3 angle)
	{
		transform.eulerAngles = angle;
		firstAngle = angle;
	}

	public void setFirstDomino ()
	{
		name = "FirstDomino";
		isFirstDomino = true;
	}

	public void debut (int colorIndex)
	{
		if (isFirstDomino) {
			renderer.material = firstMaterial;
		} else {
			// An index past the end of the array is replaced by a random valid one; for example,
			// index 5 with 3 materials picks 0, 1 or 2.
			if (colorIndex >= normalMaterial.Length) {
				colorIndex = Random.Range (0, normalMaterial.Length);
			}
			renderer.material = normalMaterial [colorIndex];
		}
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody> ();
		rigidbody.mass = 1;
		rigidbody.drag = 0.1f;
		rigidbody.angularDrag = 0.1f;
		rigidbody.useGravity = true;
		// Non-kinematic, so the domino falls and collides as soon as it appears.
		rigidbody.isKinematic = false;
	}

	void Update ()
	{
		//どうやっても最初のタッチでゲームオブジェクトが消えてしまうので対策
		if (renderer.collider.rigidbody == null) {
			return;
		}
		// A squared speed below 1 puts the body to sleep, so slow drift stops.
		if (renderer.collider.rigidbody.velocity.sqrMagnitude < 1.0f) {
			renderer.collider.rigidbody.Sleep ();
		}
	}

	void OnCollisionEnter (Collision collision)
	{		
		if (collision.collider.tag == "domino") {
			if (collision.relativeVelocity.magnitude > 4) {
				GameObject.Find ("mySound").GetComponent<MySound> ().playSEDomino ();
			}
		}
	}

	void OnDestroy ()
	{
		// Resets the controller's flag only when the first domino is destroyed and a controller
		// exists.
		if (isFirstDomino && GameObject.Find ("MainController") != null && GameObject.Find ("MainController").GetComponent<MainController> () != null) {
			GameObject.Find ("MainController").GetComponent<MainController> ().isFirstDominoAppeared = false;
		}
	}
}
