/*
 * Keeps one audio object alive across scene loads. Start reads the saved music and effect
 * settings, treating a missing key as on. Music plays on the object's own AudioSource after a 0.5
 * second delay counted down in Update, while effects use a second AudioSource added in Start. The
 * setters save each choice as 1 or 0.
 */
using UnityEngine;

public class MySound : MonoBehaviour
{
	public bool isPlayBGM;
	public bool isPlaySE;

	public float waitTime;

	private AudioSource seAudioSource;

	public AudioClip bgm1;
	public AudioClip se_btn_common;
    public AudioClip se_domino;

	bool playBGM1Wait = false;
	float playBGM1WaitTimer;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Start()
	{
		int i = PlayerPrefs.GetInt(Define.prefKeySound, 1);

		// Any positive saved value counts as on.
		if (i > 0) {
			isPlayBGM = true;
		} else {
			isPlayBGM = false;
		}

		playBGM1();

		i = PlayerPrefs.GetInt(Define.prefKeySE, 1);
		
		if (i > 0) {
			isPlaySE = true;
		} else {
			isPlaySE = false;
		}

		seAudioSource = gameObject.AddComponent<AudioSource>();
	}
	
	void Update() {
		if (playBGM1Wait) {

			if (playBGM1WaitTimer < 0) {
				playBGM1Wait = false;
				audio.Play();
			} else {
				playBGM1WaitTimer -= Time.deltaTime;
			}
		}

		if(waitTime > 0){
			waitTime -= Time.deltaTime;
		}

	}
	
	public void setIsPlayBGM(bool setValue) {
		isPlayBGM = setValue;
		if (isPlayBGM) {
			PlayerPrefs.SetInt(Define.prefKeySound, 1);
			PlayerPrefs.Save();
		} else {
			PlayerPrefs.SetInt(Define.prefKeySound, 0);
			PlayerPrefs.Save();
		}
	}

	public void setIsPlaySE(bool setValue) {
		isPlaySE = setValue;
		if (isPlaySE) {
			PlayerPrefs.SetInt(Define.prefKeySE, 1);
			PlayerPrefs.Save();
		} else {
			PlayerPrefs.SetInt(Define.prefKeySE, 0);
			PlayerPrefs.Save();
		}
	}

	public void playBGM1()
    {
		if (!isPlayBGM) {
			return;
		}

		if (audio.isPlaying) {
			return;
		}

		audio.clip = bgm1;
		audio.loop = true;

		playBGM1Wait = true;
		// The clip starts only after this timer passes below zero in Update. A call during the
		// wait restarts the timer, because nothing is playing yet.
		playBGM1WaitTimer = 0.5f;
	}

	public void stopBGM() {
		// A delayed start still pending is called off too.
		playBGM1Wait = false;
		audio.Stop();
	}

	public void playSEBtnCommon() {
		if (!isPlaySE) {
			return;
		}

		seAudioSource.PlayOneShot (se_btn_common);
	}

    public void playSEDomino()
    {
        if (!isPlaySE)
        {
            return;
        }

        // Limits domino sounds to one per 0.1 seconds; waitTime is counted down in Update.
        if (waitTime <= 0)
        {
            waitTime = 0.1f;
            seAudioSource.PlayOneShot(se_domino);
        }
    }

}
