/*
 * Survives scene loads and, when an interstitial-loaded callback arrives while scene 0 is active,
 * switches to the Title scene.
 */
using UnityEngine;

public class Acceptor : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (this);
	}

	public void AdmobInterstitialLoaded() {
		MyDebug.Log ("Acceptor AdmobInterstitialLoaded");
		if (Application.loadedLevel == 0) {
			MyDebug.Log ("LoadTitle");
			Application.LoadLevel ("Title");
		}
	}
}
