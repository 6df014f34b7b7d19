/*
 * Controls one placed domino. Start records its pose and shows it with the transparent material.
 * debut switches it to an opaque material and adds a kinematic Rigidbody. movable then hands it to
 * physics, and resetPosAndAngle puts it back in place. debut must run before movable or
 * resetPosAndAngle, because both use the Rigidbody that debut adds.
 */
using UnityEngine;

public class Domino : MonoBehaviour
{	
	public Material transMaterial;
	public Material normalMaterial;
	public Material firstMaterial;

	private Vector3 firstPos;
	private Vector3 firstAngle;
	public bool isFirstDomino;

	void Start ()
	{	
		// Saves the spawn pose so resetPosAndAngle can restore it later.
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
		// The name changes from "Domino" to "FirstDomino" only here, which lets other code find
		// the starting domino by name.
		name = "FirstDomino";
		isFirstDomino = true;
	}

	public void debut ()
	{
		if (isFirstDomino) {
			renderer.material = firstMaterial;
		} else {
			renderer.material = normalMaterial;
		}
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody> ();
		rigidbody.mass = 1;
		rigidbody.drag = 0.1f;
		rigidbody.angularDrag = 0.1f;
		rigidbody.useGravity = true;
		// Starts kinematic, so the domino stays fixed until movable is called.
		rigidbody.isKinematic = true;
	}

	public void resetPosAndAngle ()
	{
		// Kinematic is set first so physics does not act on the domino while its pose is
		// overwritten.
		renderer.rigidbody.isKinematic = true;
		transform.position = firstPos;
		transform.eulerAngles = firstAngle;
	}

	public void movable ()
	{
		renderer.rigidbody.isKinematic = false;
	}

	void Update ()
	{
		//どうやっても最初のタッチでゲームオブジェクトが消えてしまうので対策
		if (renderer.collider.rigidbody == null) {
			return;
		}
		// The check is on squared speed, so the threshold is 1 unit/s; for example, velocity (0.6,
		// 0.6, 0) gives 0.72 and the body is put to sleep.
		if (renderer.collider.rigidbody.velocity.sqrMagnitude < 1.0f) {
			renderer.collider.rigidbody.Sleep ();
		}
	}

	void OnCollisionEnter (Collision collision)
	{		
		if (collision.collider.tag == "domino") {
			// Only impacts faster than 4 units/s against another "domino"-tagged collider make a
			// sound.
			if (collision.relativeVelocity.magnitude > 4) {
				GameObject.Find ("mySound").GetComponent<MySound> ().playSEDomino ();
			}
		}
	}

	void OnDestroy ()
	{
		// Clears the controller's flag so that a new first domino can appear; the null checks
		// cover a missing controller.
		if (isFirstDomino && GameObject.Find ("MainController") != null && GameObject.Find ("MainController").GetComponent<MainController> () != null) {
			GameObject.Find ("MainController").GetComponent<MainController> ().isFirstDominoAppeared = false;
		}
	}
}
