/*
 * Runs the title scene. It makes sure the shared sound object exists, shows the language child of
 * BasicPanel, and routes each button to a click sound followed by a scene load or an external
 * action. On Android the Escape key quits. At start it may show a rating balloon to Japanese users
 * who have pressed the rating button fewer than three times.
 */
using UnityEngine;

public class TitleController : MonoBehaviour
{
    MySound mySound;

    public string JA_OR_EN = "EN";

	void Awake()
	{
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

		//mysound
		if (GameObject.Find("mySound") == null)
		{
			GameObject mySound = Instantiate(Resources.Load("mySound"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
			mySound.name = "mySound";
		}

        if (MyUtility.isJP())
        {
            JA_OR_EN = "JA";
        }


    }

	void Start()
	{
        GameObject.Find("BasicPanel").transform.FindChild(JA_OR_EN).gameObject.SetActive(true);
        mySound = GameObject.Find("mySound").GetComponent<MySound>();

        checkPleaseDate();  //ほめてほめて広告表示チェック


    }

	// Update is called once per frame
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Application.Quit();
			}
		}
	}

	public void actionStartEasy() {
		mySound.playSEBtnCommon ();
		Application.LoadLevel ("MainEasy");
	}

    public void actionStartExpr()
    {
        mySound.playSEBtnCommon();
        Application.LoadLevel("Main");
    }

    public void actionMoreApps()
    {
        mySound.playSEBtnCommon();
        MyUtility.KickMoreApps();
    }

    public void actionPromo()
    {
        mySound.playSEBtnCommon();
        MyUtility.KickPromotion();
    }

    public void actionHyoka()
    {
        // Counts rating presses; three or more stop checkPleaseDate from showing the balloon.
        int count = PlayerPrefs.GetInt(Define.prefKeyPleaseClickCount, 0);
        count++;
        PlayerPrefs.SetInt(Define.prefKeyPleaseClickCount, count);
        PlayerPrefs.Save();

        mySound.playSEBtnCommon();

        MyUtility.KickPlease();
    }

    void checkPleaseDate()
    {
        
        if (PlayerPrefs.GetInt(Define.prefKeyPleaseClickCount, 0) >= 3)
        {
            return;
        }

        //日本語限定
        if(!MyUtility.isJP()){
            return;
        }

        // The first run only stores today's date; later runs compare against it.
        string date = PlayerPrefs.GetString(Define.prefKeyFirstLaunchDate, null);

        if (string.IsNullOrEmpty(date))
        {
            //作成
            MyDebug.Log("checkPlease 1");
            PlayerPrefs.SetString(Define.prefKeyFirstLaunchDate, System.DateTime.Today.ToString(Define.dateFormat));
            PlayerPrefs.Save();
        }
        else
        {
            //済み
            MyDebug.Log("checkPlease 2");
            System.DateTime datetime;
            // If parsing fails, datetime keeps DateTime.MinValue, so the day difference is large
            // and the balloon is shown.
            System.DateTime.TryParseExact(date, Define.dateFormat, null, System.Globalization.DateTimeStyles.None, out datetime);
            if ((System.DateTime.Today - datetime).Days >= 1)
            {
                GameObject.Find("BasicPanel").transform.FindChild("JA/balloon").gameObject.SetActive(true);
                // Restamping the date after showing means the balloon can reappear no sooner than
                // the next day.
                PlayerPrefs.SetString(Define.prefKeyFirstLaunchDate, System.DateTime.Today.ToString(Define.dateFormat));
                PlayerPrefs.Save();
            }
        }
    }

}
