/*
 * Loading screen that caps the frame rate at 60 and moves to Title either after an 8-second
 * timeout or when ActionTitle is called. On Android, the back button quits the app instead.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour 
{	
	public GameObject LoadingPanel;
	public GameObject animeTarget;
	float speed = 30.0f;

	void Awake ()
	{
		Application.targetFrameRate = 60;
	}

	// Use this for initialization
	void Start ()
	{
		// Fallback that moves on to Title even if nothing calls ActionTitle.
		StartCoroutine (WaitTimeOut (8f));	
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if (Application.platform == RuntimePlatform.Android) {		
			//ハードウェアボタンのイベント判定
			if (Input.GetKeyDown (KeyCode.Escape)) {
				Application.Quit ();
			}
		}
	}

	IEnumerator WaitTimeOut (float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		MyDebug.Log ("WaitTimeOut");
		// The timeout still fires after ActionTitle if this object survives the scene change.
		Application.LoadLevel ("Title");
	}

	public void ActionTitle ()
	{
		MyDebug.Log ("ActionTitle");
		Application.LoadLevel ("Title");
	}
}
