/*
 * Runs the free-build scene. A press on the floor starts a drag, and each frame dominoes are laid
 * along the smoothed pointer path under one fresh group object. On release, a sphere is dropped if
 * no dominoes were laid; otherwise the group is finished and its first domino is tipped over in
 * the next FixedUpdate. Groups and spheres are parented under a root found by the name
 * DominosAndTouchObjects and kept in a list, and the oldest entry is dropped when a new row
 * starts. Menu handlers toggle the shared MySound settings and swap the matching ON/OFF buttons
 * for the active language.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainEasyController : MonoBehaviour
{
    private MySound mySound;

    public GameObject basicPanel;

    public GameObject menuPanel;

    private List<GameObject> DominosAndTouchObjects;

    /// <summary>
    /// Cleared after each release and by deleteAll, so the next makeDomino call records its domino
    /// as the one to push.
    /// </summary>
    public bool isFirstDominoAppeared = false;
    private GameObject firstDomino;
    private Vector3 firstDominoVec;
    private bool primaryDominoForce = false;

    /// <summary>
    /// Holds the dominoes of the drag in progress. It is null between drags, so makeDomino only
    /// works after OnPress has started one.
    /// </summary>
    List<GameObject> touchDominos = null;
    GameObject touchDominosGO;

    bool isFloorDragging;
    /// <summary>
    /// Floor point, at height 2, where the drag began; the first domino of a row is placed here.
    /// </summary>
    Vector3 lastTouchFloorPosition;

    MousePositionSmoother smoother;

    public string JA_OR_EN = "EN";

    private Ray ray;
    private RaycastHit hit;

    void OnEnable()
    {
        // With NGUI, presses that hit no widget fall through to this object, which is how OnPress
        // receives floor touches.
        UICamera.fallThrough = gameObject;
    }

    void OnDisable()
    {
        UICamera.fallThrough = null;
    }

    private void OnApplicationPause(bool pause)
    {
    }

    void Awake()
    {

        if(MyUtility.isJP()){
            JA_OR_EN = "JA";
        }

        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //mysound
        if (GameObject.Find("mySound") == null)
        {
            // Created only when no object of that name exists. The name is set because Start looks
            // it up with GameObject.Find.
            GameObject mySound = Instantiate(Resources.Load("mySound"), new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            mySound.name = "mySound";
        }

        basicPanel = GameObject.Find("UI Root").transform.Find("BasicPanel").gameObject;
        basicPanel.SetActive(true);

        menuPanel = GameObject.Find("UI Root").transform.Find("MenuPanel").gameObject;
        float bAbsoluteNum = 65;

        int manualHeight = GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight;

        if(MyUtility.IsTablet()){
        // Converts a margin in scaled screen points into UIRoot virtual units. For example, with a
        // scale of 1, manualHeight 1280 and a screen 1920 pixels tall, 65 becomes about 43.
        bAbsoluteNum = 110 * MyUtility.ScreenScale() * manualHeight / Screen.height;
        }else{
        bAbsoluteNum = 65 * MyUtility.ScreenScale() * manualHeight / Screen.height;
        }


        basicPanel.transform.Find("Bottom").GetComponent<UIWidget>().bottomAnchor.absolute = (int)bAbsoluteNum;

        // Each panel holds one child per language, named JA or EN, and only the matching one is
        // shown.
        basicPanel.transform.Find(JA_OR_EN).gameObject.SetActive(true);

        menuPanel.transform.Find(JA_OR_EN).gameObject.SetActive(true);

        
    }

    void Start()
    {
        DominosAndTouchObjects = new List<GameObject>();
        mySound = GameObject.Find("mySound").GetComponent<MySound>();
        mySound.playBGM1();

        // The root must exist before any drag or tap, since release and sphere creation parent
        // objects to it by name.
        makeGrandParent();

        smoother = new MousePositionSmoother();
        smoother.create();

    }

    void FixedUpdate()
    {

        // Set on release; the torque is applied here in the physics step, once per release.
        if (primaryDominoForce)
        {
            MyDebug.Log("AddForce!!");
            firstDomino.rigidbody.WakeUp();
            // Torque about the first domino's facing vector tips it over.
            firstDomino.rigidbody.AddTorque(firstDominoVec * 4000f);
            primaryDominoForce = false;
        }

    }

    void Update()
    {

       
        if (isFloorDragging)
        {
            Vector3 pos = mousePositionToWorldPosition(Input.mousePosition);
            // Vector3.down marks a missed raycast. A hit never returns it, because its y is forced
            // to 0.
            if (pos != Vector3.down)
            {
                pos = smoother.append(pos);
                pos.y = 2.0f;

                // Measures from the last domino laid, so distance left over from earlier frames
                // still counts toward the next domino.
                Vector3 start = touchDominos.Count > 0 ? touchDominos[touchDominos.Count - 1].transform.position : lastTouchFloorPosition;

                int index = 0;

                // Steps toward the pointer in increments of append_distance and lays a domino only
                // on odd steps, so dominoes end up two steps apart. With a step of 1 and the
                // pointer 4.5 away, dominoes go at 2 and 4, and the 0.5 remainder waits for a
                // later frame.
                while ((pos - start).sqrMagnitude >= Define.append_distance * Define.append_distance)
                {
                    Vector3 rightVec = start + ((pos - start).normalized * Define.append_distance);
                    if (index % 2 == 1)
                    {
                        //右にドミノを生産

                        Vector3 rightVecTmp = rightVec - start;
                        // The step direction, turned a quarter turn about the vertical axis,
                        // becomes the domino's forward axis; a step along +x gives (0,0,-1).
                        Vector3 rightVecFix = new Vector3(rightVecTmp.z, rightVecTmp.y, -rightVecTmp.x);

                        // The first domino of a drag drops the oldest kept entry, opens a new
                        // group object, and also places a domino at the press point.
                        if (touchDominos.Count == 0)
                        {
                            //古いやつを削除
                            deleteOldDomino();

                            touchDominosGO = new GameObject();
                            touchDominosGO.transform.position = Vector3.zero;
                            touchDominosGO.transform.rotation = Quaternion.identity;
                            touchDominosGO.name = "touchDominosGO";

                            makeDomino(lastTouchFloorPosition, rightVecFix);
                        }
                        makeDomino(rightVec, rightVecFix);
                    }
                    start = rightVec;
                    index++;
                }
            }
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                mySound.stopBGM();
                Application.LoadLevel("Title");
            }
        }


    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Each press starts a fresh average, so positions from the previous drag are not mixed
            // in.
            smoother.reset();

            touchDominos = new List<GameObject>();
            Vector3 pos = mousePositionToWorldPosition(Input.mousePosition);
            if (pos != Vector3.down) {
                pos = smoother.append(pos);
                lastTouchFloorPosition = new Vector3(pos.x, 2f, pos.z);
                isFloorDragging = true;
            }
        }
        else if (!isDown && isFloorDragging)
        {
            isFloorDragging = false;
            if (touchDominos.Count == 0)
            {
                MyDebug.Log("Floor Touch!!");
                makeTouchObject();
            }
            else
            {
                DominoForEasy[] doms = touchDominosGO.GetComponentsInChildren<DominoForEasy>();
                // One random integer from 0 to 11 is shared by every domino of the group.
                int index = UnityEngine.Random.Range(0, 12);

                foreach (DominoForEasy dom in doms)
                {
                    dom.debut(index);
                }

                touchDominosGO.name = "Dominos";
                DominosAndTouchObjects.Add(touchDominosGO);

                touchDominosGO.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
                isFirstDominoAppeared = false;

                primaryDominoForce = true;
            }
            touchDominos = null;
        }

    }

    private Vector3 mousePositionToWorldPosition(Vector3 mouseposition)
    {
        // Returns the ray's hit point flattened to y 0, or Vector3.down when nothing is hit.
        Vector3 ret = Vector3.down;
        ray = Camera.main.ScreenPointToRay(mouseposition);
        if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity))
        {
            ret = ray.GetPoint(hit.distance);
            ret.y = 0;
        }
        return ret;
    }

    public void makeDomino(Vector3 vec, Vector3 direction)
    {
        // Needs touchDominosGO and touchDominos from the current drag. The domino is parented to
        // the group and faces along direction.
        GameObject dominoIns = Instantiate(Resources.Load("DominoForEasy"), vec, Quaternion.LookRotation(direction)) as GameObject;

        dominoIns.transform.parent = touchDominosGO.transform;
        touchDominos.Add(dominoIns);

        // Only the first domino since the flag was cleared is recorded, and only it gets the
        // torque in FixedUpdate.
        if (!isFirstDominoAppeared)
        {
            firstDomino = dominoIns;
            firstDominoVec = direction; 
            dominoIns.GetComponent<DominoForEasy>().setFirstDomino();
            isFirstDominoAppeared = true;
        }

    }

    private GameObject makeTouchObject()
    {
        MyDebug.Log("makeTouchObject!");

        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // A tap that hits nothing creates no sphere and returns null.
        if (!Physics.Raycast(ray.origin, ray.direction, out hit))
        {
            return null;
        }

        Vector3 tmpBallPos = ray.GetPoint(hit.distance);
        Vector3 tmpBallPos2 = new Vector3(tmpBallPos.x, 1f, tmpBallPos.z);

        GameObject sphere = Instantiate(Resources.Load("Sphere"), tmpBallPos2, Quaternion.identity) as GameObject;
        sphere.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
        sphere.name = "Sphere";
        DominosAndTouchObjects.Add(sphere);
        return sphere;
    }


    /**
     * 全て削除
     */
    public void deleteAll()
    {
        mySound.playSEBtnCommon();
        MyDebug.Log("deleteAll");
        DominosAndTouchObjects = new List<GameObject>();
        // Destroying the root also destroys every group and sphere parented to it, so the list is
        // simply replaced.
        Destroy(GameObject.Find("DominosAndTouchObjects"));

        // A new root is made at once because later drags and taps find it by name.
        makeGrandParent();
        isFirstDominoAppeared = false;
    }

    /**
     * 最大親を作成
     */
    public void makeGrandParent()
    {
        MyDebug.Log("makeGrandParent");
        GameObject tmp = new GameObject();
        tmp.transform.position = Vector3.zero;
        tmp.transform.rotation = Quaternion.identity;
        tmp.name = "DominosAndTouchObjects";
    }

    /**
    * ゴミ箱が押されたとき
    */
    public void actionTrash()
    {
        deleteAll();
    }


    public void setUI()
    {
    }

    public void deleteOldDomino()
    {
        // Removes and destroys just the single oldest entry, and only when at least two are held;
        // spheres count as entries too.
        if (DominosAndTouchObjects != null && DominosAndTouchObjects.Count > 1)
        {
            GameObject oldest = DominosAndTouchObjects[0];
            DominosAndTouchObjects.Remove(oldest);
            Destroy(oldest);
        }
    }

    public void actionBGMOnOff()
    {
        mySound.setIsPlayBGM(!mySound.isPlayBGM);
        if (mySound.isPlayBGM)
        {
            mySound.playBGM1();
        }
        else
        {
            mySound.stopBGM();
        }
        // Played after the toggle, so the click follows the sound-effect setting rather than the
        // music one.
        mySound.playSEBtnCommon();

        if (mySound.isPlayBGM)
        {
            // While music plays the OFF button is shown; otherwise the ON button is shown.
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicON").gameObject.SetActive(false);
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicOFF").gameObject.SetActive(true);
        }
        else
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicON").gameObject.SetActive(true);
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicOFF").gameObject.SetActive(false);
        }
    }

    public void actionSEOnOff()
    {
        mySound.setIsPlaySE(!mySound.isPlaySE);
        if (mySound.isPlaySE)
        {
            // Heard only when effects were just turned on, so turning them off is silent.
            mySound.playSEBtnCommon();
        }
        if (mySound.isPlaySE)
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEON").gameObject.SetActive(false);
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEOFF").gameObject.SetActive(true);
        }
        else
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEON").gameObject.SetActive(true);
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEOFF").gameObject.SetActive(false);
        }
    }


    public void actionBackToTitle()
    {
        mySound.playSEBtnCommon();
        mySound.stopBGM();

        MyUtility.KickSplash();
        Application.LoadLevel("Title");
    }

    public void actionMenuOpen()
    {
        mySound.playSEBtnCommon();

        // Reads the saved settings with 1 as the default, matching how MySound treats missing
        // keys.
        int i = PlayerPrefs.GetInt(Define.prefKeySound, 1);
        if (i == 1)
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicON").gameObject.SetActive(false);
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicOFF").gameObject.SetActive(true);
        }
        else
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicON").gameObject.SetActive(true);
            menuPanel.transform.Find(JA_OR_EN + "/BtnMusicOFF").gameObject.SetActive(false);
        }

        i = PlayerPrefs.GetInt(Define.prefKeySE, 1);
        if (i == 1)
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEON").gameObject.SetActive(false);
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEOFF").gameObject.SetActive(true);
        }
        else
        {
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEON").gameObject.SetActive(true);
            menuPanel.transform.Find(JA_OR_EN + "/BtnSEOFF").gameObject.SetActive(false);
        }

        menuPanel.SetActive(true);
    }

    public void actionMenuClose()
    {
        mySound.playSEBtnCommon();
        menuPanel.SetActive(false);
    }
}


/// <summary>
/// Averages the last five appended positions, or fewer until five have been appended. create must
/// run before append.
/// </summary>
public class MousePositionSmoother
{
    static int HISTORY_NUM = 5;
    int current_num;
    Vector3[] history;

    public void create()
    {
        history = new Vector3[HISTORY_NUM];
    }

    public Vector3 append(Vector3 current_position)
    {
        // Writes into a ring of five slots. Slots fill 0 to 4 in order, so the first valid_count
        // slots are always the ones written.
        history[current_num % HISTORY_NUM] = current_position;
        current_num++;
        int valid_count = Mathf.Min(HISTORY_NUM, current_num);
        Vector3 sum = Vector3.zero;
        for (int i = 0; i < valid_count; i++)
        {
            sum += history[i];
        }
        // For example, appending (0,0,0) then (2,0,4) after a reset returns (1,0,2).
        sum /= valid_count;
        return sum;
    }

    public void reset()
    {
        // Old slots are not cleared; they are not read until overwritten, because valid_count
        // grows from zero again.
        current_num = 0;
    }
}
