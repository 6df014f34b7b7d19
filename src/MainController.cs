/*
 * Runs a Unity domino-building scene. Presses that miss the UI arrive at OnPress, which starts a
 * floor stroke; Update extends the stroke each frame with dominos, and release turns it into one
 * group. Palette buttons drag a see-through preview and drop a real object where it is released.
 * Each stroke group or dropped object is parented under one container named DominosAndTouchObjects
 * and pushed onto a list, which undo and trash use. The play toggle calls movable or
 * resetPosAndAngle on every Domino and TouchObject, and FixedUpdate pushes the first domino once
 * play starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainController : MonoBehaviour {

	/// <summary>
	/// True while playing; OnPress ignores floor presses then, and setUI picks buttons and sprites
	/// from it.
	/// </summary>
	private bool playMode;
	/// <summary>
	/// Taken from the persistent "mySound" object in Start, so any sound call made before Start
	/// would meet null.
	/// </summary>
	private MySound mySound;

	public GameObject basicPanel;
	public GameObject menuPanel;
	/// <summary>
	/// Used only in Start to pick the starting size from normalModeOrthographicSizes, so it must
	/// stay a valid index into that array.
	/// </summary>
	private int currentStageIndex;

	/// <summary>
	/// Toggled by actionCamera; setUI reads it to hide the zoom and palette buttons.
	/// </summary>
	private bool isCameraMode;
	// カメラ(StartStop停止中に見える方は静的なカメラ)
	public Camera normalCamera; 
	public Camera touchObjectCamera; 
	/// <summary>
	/// Only the element at index 1 is switched on and off in this class.
	/// </summary>
	public Camera[] dynamicCameras;
	
	// NormalMode用2カメラのサイズの異なるtargetの取得
	private float[] normalModeOrthographicSizes = new float[] { 25.0f, 40.0f };
	// そのtargetが選択されている時のindex
	private int normalModeSizeIdx = 0;


	/// <summary>
	/// Undo list of top-level entries: each is either a whole stroke group or one dropped object.
	/// actionBack pops the last one, deleteAll replaces the list, and actionStart refuses to play
	/// while it is empty.
	/// </summary>
	private List < GameObject > DominosAndTouchObjects ;
	/// <summary>
	/// Cleared by deleteAll so that the next domino made becomes the pushed one.
	/// </summary>
	public bool isFirstDominoAppeared=false;
	/// <summary>
	/// Dominos of the stroke in progress; a fresh list on each press and null after release, so
	/// Update's floor branch only runs between those two events.
	/// </summary>
	private List < GameObject > touchDominos ;
	/// <summary>
	/// Parent object of the current stroke, created lazily when the stroke's first domino is made;
	/// on release it is renamed and moved under the container.
	/// </summary>
	private GameObject touchDominosGO ;
	private GameObject firstDomino ;


	/// <summary>
	/// Direction passed for the first domino, reused in FixedUpdate as the torque axis.
	/// </summary>
	private Vector3 firstDominoVec;
	private bool primaryDominoForce=false; // dominoが動き始めるとき一時的にtrue
	/// <summary>
	/// Palette item number from 1 to 7, read from the pressed button's name; it selects the prefab
	/// and rotation in makeTmpTapObject and makeTouchObject.
	/// </summary>
	private int tapItemIndex;

	// タップアイテムの使用フラグ
	private bool isTapItemDragging = false;
	/// <summary>
	/// See-through preview that follows the pointer during a palette drag; it is destroyed by name
	/// on release.
	/// </summary>
	private GameObject draggingTapItem;

	// 床をドラッグしているフラグ
	private bool isFloorDragging = false;
	// 直前に置いた場所をとる
	private Vector3 lastTouchFloorPosition;

	/// <summary>
	/// Smooths the pointer positions of a floor stroke; reset at each press so one stroke's points
	/// do not blend into the next.
	/// </summary>
	private MousePositionSmoother smoother;

	// 床をドラッグ時
	private Ray ray;
	/// <summary>
	/// Shared by the raycasting methods, so each call overwrites the last hit.
	/// </summary>
	private RaycastHit hit;

	// jaでも判定
	public string JA_OR_EN = "EN";

	/// <summary>
	/// NGUI sends events that hit no UI widget to the fallThrough object, which is how floor
	/// presses reach OnPress here.
	/// </summary>
	void OnEnable(){
        UICamera.fallThrough = gameObject;
    }
    
    void OnDisable(){
        // Clears the routing so presses are not sent to this object while it is disabled.
        UICamera.fallThrough = null;
    }
	
    void OnApplicationPause(bool pause){
    }
	//GameObjectがインスタンス化された際に最初に呼ばれる
	void Awake(){
		// JA_OR_EN then picks the language-specific child panels by name below.
		if(MyUtility.isJP()==true){
			JA_OR_EN = "JA";
		}
		Application.targetFrameRate = 60;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// The sound object is created only if none exists, which keeps a single instance when the
		// scene is loaded again.
		if(GameObject.Find("mySound")==null){
			GameObject _obj = (GameObject)Instantiate(Resources.Load("mySound"), new Vector3(0f,0f,0f), Quaternion.identity);
			_obj.name = "mySound";
		}

		basicPanel = GameObject.Find("UI Root").transform.Find("BasicPanel_"+JA_OR_EN).gameObject;
		basicPanel.SetActive(true);
		menuPanel = GameObject.Find("UI Root").transform.Find("MenuPanel").gameObject;
		
		// The initial 65 is always overwritten by one of the two branches.
		float bottomAnchorSetY = 65.0f;
		int bottomManualHeight = GameObject.Find("UI Root").GetComponent<UIRoot>().manualHeight;
		if(MyUtility.IsTablet()==true){
			// Converts a pixel margin into NGUI virtual units: if ScreenScale returned 1, with a
			// manual height of 960 on a 1920-pixel screen, a phone gets 65*960/1920 = 32.5, which
			// the int cast below truncates to 32.
			bottomAnchorSetY = 110.0f*MyUtility.ScreenScale()*bottomManualHeight/Screen.height;
		}else{
			bottomAnchorSetY = 65.0f*MyUtility.ScreenScale()*bottomManualHeight/Screen.height;
		}
		
		basicPanel.transform.Find("Bottom").GetComponent<UIWidget>().bottomAnchor.absolute = (int)bottomAnchorSetY;
		
		menuPanel.transform.Find(JA_OR_EN).gameObject.SetActive(true);
	}
	
	// Use this for initialization
	void Start () {

		DominosAndTouchObjects=new List<GameObject>();
		
		currentStageIndex=0;
		// Index 0 gives size 25, matching normalModeSizeIdx 0, so the first zoom out goes to 40.
		normalCamera.orthographicSize = normalModeOrthographicSizes[currentStageIndex];
		touchObjectCamera.orthographicSize = normalModeOrthographicSizes[currentStageIndex];
		tapItemIndex = 0;
		
		mySound = GameObject.Find("mySound").GetComponent<MySound>();
		mySound.playBGM1();
		// Creates the container that every placed object is parented under; other methods look it
		// up by name.
		makeGrandParent();
		smoother = new MousePositionSmoother();
        smoother.create();
	}
	
	/// <summary>
	/// The push is applied in the physics step, once, after actionStart sets the flag; the flag is
	/// then cleared so the torque is not repeated.
	/// </summary>
	void FixedUpdate(){
		if(primaryDominoForce == true){
			MyDebug.Log("AddForce2!!");
			firstDomino.rigidbody.WakeUp();
			// Torque about the first domino's stored direction vector scaled by 4000; WakeUp above
			// makes sure a sleeping body reacts.
			firstDomino.rigidbody.AddTorque(firstDominoVec * 4000f); // 押し始める
			primaryDominoForce = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isFloorDragging){ // 床をドミノパレットドラッグ中
			Vector3 currentDraggingWorldPos = mousePositionToWorldPosition(Input.mousePosition);
			// Vector3.down is the miss value of mousePositionToWorldPosition; a real hit has y set
			// to 0, so it can never equal (0,-1,0).
			if(currentDraggingWorldPos != Vector3.down){
				currentDraggingWorldPos = smoother.append(currentDraggingWorldPos);
				// Dominos are laid at height 2, the same height OnPress gives the stroke's start
				// point.
				currentDraggingWorldPos.y = 2;
				
				// Each frame continues from the last domino laid, or from the press point before
				// any domino exists, so index parity restarts every frame.
				Vector3 previousDraggingWorldPos = touchDominos.Count>0 ? touchDominos[touchDominos.Count-1].transform.position : lastTouchFloorPosition;
         		var index=0;
				// Steps of Define.append_distance toward the pointer while at least 0.7 units
				// remain (0.7 squared is 0.49). Only odd-numbered steps lay a domino, so dominos
				// are two steps apart within a frame.
				while((currentDraggingWorldPos - previousDraggingWorldPos).sqrMagnitude >= 0.49f){
					Vector3 currentTouchFloorPos = previousDraggingWorldPos + (currentDraggingWorldPos - previousDraggingWorldPos).normalized * Define.append_distance;
					
					if(index%2==1){
						Vector3 vec = currentTouchFloorPos -previousDraggingWorldPos;
						// Turns the step direction a quarter turn about the y axis: a step along
						// (1,0,0) gives (0,0,-1), so each domino faces across the line being
						// drawn.
						vec = new Vector3(vec.z, vec.y, -vec.x); // 90度回転
						// The first domino of a stroke also needs the group parent, and a second
						// domino is placed at the press point so the row begins where the finger
						// went down.
						if(touchDominos.Count == 0){
							touchDominosGO = new GameObject(); // 追従にparentGOで利用する
							touchDominosGO.transform.position = Vector3.zero;
							touchDominosGO.transform.rotation = Quaternion.identity;
							touchDominosGO.name = "touchDominosGO";
							makeDomino(lastTouchFloorPosition, vec);
						}
						makeDomino(currentTouchFloorPos, vec);
					}
					previousDraggingWorldPos = currentTouchFloorPos;
					index++;
				}
			}
		}else if(isTapItemDragging && draggingTapItem != null){ // タップアイテムドラッグ中
			Vector3 currentTapWorldPos = mousePositionToWorldPosition(Input.mousePosition);
			if(currentTapWorldPos != Vector3.down){
				// Offsets z by 3 from the hit point; actionReleaseItem applies the same offset, so
				// the dropped object lands where the preview was shown.
				draggingTapItem.transform.position = new Vector3(currentTapWorldPos.x, currentTapWorldPos.y, currentTapWorldPos.z+3);
			}
		}
		
		// develop用
		if(Application.platform == RuntimePlatform.WindowsEditor && Input.GetKeyDown(KeyCode.Escape)){
			mySound.stopBGM();
			Application.LoadLevel("Title");
		}
		
	}
	
	void OnPress(bool isDown)
	{
		if(playMode){ return; }
		// A palette drag owns the pointer, so floor strokes cannot start during it.
		if(isTapItemDragging){ return; }
		
		if(isDown){
			touchDominos = new List<GameObject>(); // 一回毎に初期化する
			smoother.reset();
			
			Vector3 currentDraggingWorldPos = mousePositionToWorldPosition(Input.mousePosition);
			// A press that hits no collider starts no stroke, and isFloorDragging stays false.
			if(currentDraggingWorldPos != Vector3.down){
				currentDraggingWorldPos = smoother.append(currentDraggingWorldPos);
				
				lastTouchFloorPosition = new Vector3(currentDraggingWorldPos.x, 2, currentDraggingWorldPos.z);
				isFloorDragging = true;
			}
		}else{
			// Release only counts when a stroke actually started.
			if(!isDown && isFloorDragging){
				isFloorDragging = false;
				
				// A short tap moves less than the step distance and lays nothing, so no group
				// object was created and nothing is added to the undo list.
				if(touchDominos.Count == 0){ // フリックの一歩なので何もつくっていない
					MyDebug.Log("Floor Touch!!");
				}else{
					Domino[] dominos = touchDominosGO.GetComponentsInChildren<Domino>();
					foreach (Domino d in dominos)
					{
						// debut is called on each domino of the finished stroke before the group
						// becomes one undo entry.
						d.debut();
					}
					touchDominosGO.name = "Dominos";
					DominosAndTouchObjects.Add(touchDominosGO);
					touchDominosGO.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
				}
				// Nulling the list ends the stroke; Update's floor branch cannot run again until
				// the next press, because isFloorDragging is already false.
				touchDominos=null;
			}
		}
	}
	
	
	Vector3 mousePositionToWorldPosition(Vector3 mouseposition){
		Vector3 resultWorldPos = Vector3.down;
		// Uses Camera.main, so it raycasts through whichever camera is tagged main, and it accepts
		// a hit on any collider.
		ray = Camera.main.ScreenPointToRay(mouseposition);
		if (Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity)){
			resultWorldPos = ray.GetPoint(hit.distance);
			// Flattens the hit onto y = 0; callers set the height they need.
			resultWorldPos.y = 0f;
		}
		return resultWorldPos;
	}
    //// ドミノ追加処理    //
    //-------------------//
    public void makeDomino(Vector3 vec, Vector3 direction)
    {
        // LookRotation points the domino's forward axis along the given direction.
        GameObject _obj = (GameObject)Instantiate(Resources.Load("Domino"), vec, Quaternion.LookRotation(direction));
		// touchDominosGOに親指定
        _obj.transform.parent = touchDominosGO.transform;
        // Requires touchDominosGO and touchDominos to exist; both are set up by OnPress and Update
        // before this is called.
        touchDominos.Add(_obj);
		// Only the first domino made while no first domino exists becomes the pushed one. deleteAll
		// resets this flag, and so does an undo that removes it (Domino.OnDestroy).
		if(!isFirstDominoAppeared){
			firstDomino = _obj;
			firstDominoVec = direction;
			// Only the domino stored here receives the push in FixedUpdate.
			_obj.GetComponent<Domino>().setFirstDomino();
			isFirstDominoAppeared=true;
		}
    }
    
    //// タップアイテム追加処理    //
    //--------------------------//
    private GameObject makeTmpTapObject(){
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(!Physics.Raycast( ray.origin, ray.direction, out hit )){
			return null;
		}
		// Unlike makeTouchObject, the preview only appears when the ray hits the collider named
		// "floor".
		if(hit.collider.name != "floor"){
			return null;
		}
		//シーン内からレイが衝突したオブジェクトを取得する	
		Vector3 vec = ray.GetPoint(hit.distance);
    	Vector3 touchPos= new Vector3(vec.x,1,vec.z);
    	
    	
    	GameObject _obj = null;
    	
    	// Items 4, 5, 6 and 7 use one prefab in four turns: facing +x, the +x/+z diagonal (45
    	// degrees), unrotated, and the +x/-z diagonal. Item 3 is the can turned to face +x.
    	if(tapItemIndex==1){ // 球
    		_obj = (GameObject)Instantiate(Resources.Load("Sphere_transparent"), touchPos, Quaternion.identity   );
    	}else if(tapItemIndex==2){ // TJ
    		_obj = (GameObject)Instantiate(Resources.Load("Can_transparent"), touchPos, Quaternion.identity   );
    	}else if(tapItemIndex==3){ // TJ横C
    		_obj = (GameObject)Instantiate(Resources.Load("Can_transparent"), touchPos, Quaternion.LookRotation( Vector3.right, new Vector3(0, 1, 0)   ));
    	}else if(tapItemIndex==4){ // T字横
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter_transparent"), touchPos, Quaternion.LookRotation( Vector3.right, new Vector3(0, 1, 0)   ));
    	}else if(tapItemIndex==5){ // T字横
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter_transparent"), touchPos, Quaternion.LookRotation( Vector3.right+Vector3.forward, new Vector3(0, 1, 0)   ));
    	}else if(tapItemIndex==6){ // T字
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter_transparent"), touchPos, Quaternion.identity   );
    	}else if(tapItemIndex==7){
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter_transparent"), touchPos, Quaternion.LookRotation( Vector3.right+Vector3.back, new Vector3(0, 1, 0)   ));
    	}
        _obj.name="tmpTapObject";
		return _obj;
		

    }
    /// <summary>
    /// Builds the real object for the current palette item, parents it under the container and
    /// records it as one undo entry; the caller moves it afterwards.
    /// </summary>
    private GameObject makeTouchObject(){
    	MyDebug.Log("makeTouchObject!");
		ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
		if(!Physics.Raycast( ray.origin, ray.direction, out hit )){
			return null;
		}

		//シーン内からレイが衝突したオブジェクトを取得する	
		Vector3 vec = ray.GetPoint(hit.distance);
    	Vector3 touchPos= new Vector3(vec.x,1,vec.z);
    	
    	GameObject _obj = null;
    	
    	if(tapItemIndex==1){ // 球
    		_obj = (GameObject)Instantiate(Resources.Load("Sphere"), touchPos, Quaternion.identity   );
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Sphere";
    	}else if(tapItemIndex==2){ // TJ
    		_obj = (GameObject)Instantiate(Resources.Load("Can"), touchPos, Quaternion.identity   );
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Can";
    	}else if(tapItemIndex==3){ // TJ横C
    		_obj = (GameObject)Instantiate(Resources.Load("Can"), touchPos, Quaternion.LookRotation( Vector3.right, new Vector3(0, 1, 0)   ));
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Can";
    	}else if(tapItemIndex==4){ // T字横
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter"), touchPos, Quaternion.LookRotation( Vector3.right, new Vector3(0, 1, 0)   ));
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Hitter";
    	}else if(tapItemIndex==5){ // T字横
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter"), touchPos, Quaternion.LookRotation( Vector3.right+Vector3.forward, new Vector3(0, 1, 0)   ));
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Hitter";
    	}else if(tapItemIndex==6){ // T字
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter"), touchPos, Quaternion.identity   );
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Hitter";
    	}else if(tapItemIndex==7){
    		_obj = (GameObject)Instantiate(Resources.Load("Hitter"), touchPos, Quaternion.LookRotation( Vector3.right+Vector3.back, new Vector3(0, 1, 0)   ));
    		_obj.transform.parent = GameObject.Find("DominosAndTouchObjects").transform;
    		_obj.name="Hitter";
    	}
		DominosAndTouchObjects.Add(_obj);
    	
		return _obj;
		

    }
    //// アクション系    //
    //-------------------//
    public void deleteAll() {
		MyDebug.Log("deleteAll");
		// The list is replaced instead of emptied, so undo starts from nothing.
		DominosAndTouchObjects = new List<GameObject>();

		// Destroying the container takes every stroke group and dropped object with it; a new
		// empty container is made at once so later lookups by name have a parent.
		Destroy(GameObject.Find("DominosAndTouchObjects"));
		makeGrandParent();
        
		isFirstDominoAppeared=false; // ドミノのフラグ処理が必要
	}
	
	public void makeGrandParent(){
		MyDebug.Log("makeGrandParent");
		GameObject _obj = new GameObject();
		_obj.transform.position = Vector3.zero;
		_obj.transform.rotation = Quaternion.identity;
        _obj.name = "DominosAndTouchObjects";
    }
	
	
	public void actionStart(){ // 再生ボタンの役割
		
		// Play needs at least one placed entry and a first domino to push; without them the button
		// does nothing, and no sound plays.
		if(DominosAndTouchObjects==null || DominosAndTouchObjects.Count==0 || !isFirstDominoAppeared ){ return; }
		mySound.playSEBtnCommon();
		playMode=!playMode;
		if(playMode){ // 再生モードにする
			MyDebug.Log("actionStart");
			// Looks up components under the container, so only objects parented there are
			// switched.
			Domino[] dominos = GameObject.Find("DominosAndTouchObjects").GetComponentsInChildren<Domino>();
			foreach (Domino d in dominos)
			{
				d.movable();
			}
			TouchObject[] touchobjects = GameObject.Find("DominosAndTouchObjects").GetComponentsInChildren<TouchObject>();
			foreach (TouchObject d in touchobjects)
			{
				d.movable();
			}
			
			// The push itself happens in the next FixedUpdate.
			primaryDominoForce=true; // dominoが動き始めるとき一時的にtrue
		}else{ // 編集モードにする
			// Returning to edit mode calls resetPosAndAngle on each domino and touch object.
			Domino[] dominos = GameObject.Find("DominosAndTouchObjects").GetComponentsInChildren<Domino>();
			foreach (Domino d in dominos)
			{
				d.resetPosAndAngle();
			}
			TouchObject[] touchobjects = GameObject.Find("DominosAndTouchObjects").GetComponentsInChildren<TouchObject>();
			foreach (TouchObject d in touchobjects)
			{
				d.resetPosAndAngle();
			}
		}
		setUI();
	}
	
	
	// カメラモード切替
	public void actionCamera(){
		isCameraMode=!isCameraMode;
		if(isCameraMode){ // カメラモードを起動
			dynamicCameras[1].enabled=true; // ON
			// Aims the dynamic camera at the world origin each time camera mode is entered.
			dynamicCameras[1].transform.LookAt( Vector3.zero ); // 対象物に向く処理
			normalCamera.enabled=false; // OFF
		}else{ // カメラモードを起動停止
			dynamicCameras[1].enabled=false; // OFF
			normalCamera.enabled=true; // ON
		}
		setUI();
	}
	
	public void actionTrash() {
		//ゴミ捨てボタン
		mySound.playSEBtnCommon();
		
		
		deleteAll();
		
		if((playMode)){
			actionStart();
		}
	}
	
	public void actionBack() {
		mySound.playSEBtnCommon();
		
		// Removes the newest entry, which may be a whole stroke of dominos or one dropped object;
		// with an empty list nothing happens.
		if(DominosAndTouchObjects.Count>0){
			GameObject _objectDeleteRequested = DominosAndTouchObjects[DominosAndTouchObjects.Count-1];
			
			DominosAndTouchObjects.RemoveAt(DominosAndTouchObjects.Count-1);
			Destroy(_objectDeleteRequested);
		}
		
	}
	
	
	public void actionPressItem(){ // ドミノパレットプレス処理
		MyDebug.Log("actionPressItem:" + UIEventTrigger.current.name);
		// Reads the fourth character of the trigger's name as a single digit; a name whose fourth
		// character is '5' selects item 5. A non-digit there makes int.Parse throw.
		tapItemIndex = int.Parse(UIEventTrigger.current.name.Substring(3, 1));
		// Items 1 and 7 have their own pressed sprite at 60x99; the rest share one at 60x100.
		if(tapItemIndex == 1){
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 99 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select1_sel";
		}else if(tapItemIndex == 7){
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 99 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select7_sel";
		}else{
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 100 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select2_sel";
		}
		draggingTapItem = makeTmpTapObject();
		// The drag only starts if a preview was made, that is if the pointer was over the floor.
		if(draggingTapItem!=null){
			isTapItemDragging = true;
		}
	}
	
	public void actionReleaseItem(){ // ドミノパレットリリース処理
		MyDebug.Log("actionReleaseItem:" + UIEventTrigger.current.name);
		tapItemIndex = int.Parse(UIEventTrigger.current.name.Substring(3, 1));
		if(tapItemIndex == 1){
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 78 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select1";
		}else if(tapItemIndex == 7){
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 78 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select7";
		}else{
			// Every item returns to the 60x78 size on release.
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().SetDimensions( 60, 78 );
			UIEventTrigger.current.gameObject.GetComponent<UISprite>().spriteName="btn_select2";
		}
		Destroy(GameObject.Find("tmpTapObject"));
		isTapItemDragging = false;
		
		// UICamera.Raycast is true when the pointer is over a UI widget, so releasing back over
		// the palette places nothing.
		if(!UICamera.Raycast(Input.mousePosition)){ //　置ける場所であれば
			Vector3 currentTapWorldPos = mousePositionToWorldPosition(Input.mousePosition);
			if(currentTapWorldPos != Vector3.down){
				GameObject _obj = makeTouchObject();
				_obj.transform.position = new Vector3(currentTapWorldPos.x, currentTapWorldPos.y, currentTapWorldPos.z+3);
			}
		}
	}
	
	// ズームイン
	public void actionZoomIn() {
		mySound.playSEBtnCommon();
		// The index cannot go below 0; zoom in heads toward the smaller orthographic size, which
		// shows less of the scene.
		if (normalModeSizeIdx > 0)
		{
			normalModeSizeIdx--;
		}
		float nomalDestSize = normalModeOrthographicSizes[normalModeSizeIdx];
		
		// Tweens over 0.4 seconds from the current size, so a zoom pressed mid-tween starts from
		// wherever the camera is now.
		iTween.ValueTo(gameObject, iTween.Hash("from", normalCamera.orthographicSize, 
											"to", nomalDestSize, 
											"time", 0.4,
											"onupdate", "cb_iTweenUpdateForNomarlMode", 
											"easetype", "easeOutQuad"));
	
	}
	
	// ズームアウト
	public void actionZoomOut() {
		mySound.playSEBtnCommon();
		// The index stops at the last entry, so repeated zoom outs stay at size 40.
		if (normalModeSizeIdx < normalModeOrthographicSizes.Length - 1)
		{
			normalModeSizeIdx++;
		}
		float nomalDestSize = normalModeOrthographicSizes[normalModeSizeIdx];
		iTween.ValueTo(gameObject, iTween.Hash("from", normalCamera.orthographicSize, 
											"to", nomalDestSize, 
											"time", 0.4,
											"onupdate", "cb_iTweenUpdateForNomarlMode", 
											"easetype", "easeOutQuad"));
	}
	
	
	private void cb_iTweenUpdateForNomarlMode(float value){
		
		// Both cameras get the same size every tween step so they stay matched.
		normalCamera.orthographicSize = value;
		touchObjectCamera.orthographicSize = value;
	}
	
	private void cb_iTweenUpdateForDynamicMode(float value){
	}
	

    /// UIの生成と破棄
    public void setUI() {
		// Sprites are chosen with MyUtility.isJP() directly, not from JA_OR_EN.
		if(playMode){ // プレイ中
			if (MyUtility.isJP())
			{
				basicPanel.transform.Find("StartStop").GetComponent<UISprite>().spriteName="btn_stop";
				basicPanel.transform.Find("StartStop").GetComponent<UIButton>().normalSprite="btn_stop";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().spriteName="text_experiment";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().SetDimensions(109, 15);
			}else{
				basicPanel.transform.Find("StartStop").GetComponent<UISprite>().spriteName="btn_stop_e";
				basicPanel.transform.Find("StartStop").GetComponent<UIButton>().normalSprite="btn_stop_e";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().spriteName="text_experiment_e";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().SetDimensions(82, 12);
			}
			// Palette, delete and undo buttons are hidden during play; the zoom buttons stay
			// unless camera mode is on.
			basicPanel.transform.Find("Bottom/Pallet").gameObject.SetActive(false);
			basicPanel.transform.Find("Bottom/Delete").gameObject.SetActive(false);
			basicPanel.transform.Find("Bottom/Back").gameObject.SetActive(false);
			if(isCameraMode){ //カメラモード中
				basicPanel.transform.Find("Minus").gameObject.SetActive(false);
				basicPanel.transform.Find("Plus").gameObject.SetActive(false);
			}else{
				basicPanel.transform.Find("Minus").gameObject.SetActive(true);
				basicPanel.transform.Find("Plus").gameObject.SetActive(true);
			}
		}else{ // 編集中
			if (MyUtility.isJP())
			{
				basicPanel.transform.Find("StartStop").GetComponent<UISprite>().spriteName="btn_start";
				basicPanel.transform.Find("StartStop").GetComponent<UIButton>().normalSprite="btn_start";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().spriteName="text_edit";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().SetDimensions(95, 15);
			}else{
				basicPanel.transform.Find("StartStop").GetComponent<UISprite>().spriteName="btn_start_e";
				basicPanel.transform.Find("StartStop").GetComponent<UIButton>().normalSprite="btn_start_e";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().spriteName="text_edit_e";
				basicPanel.transform.Find("text_mode_back/text_mode").GetComponent<UISprite>().SetDimensions(78, 12);
			}
			basicPanel.transform.Find("Bottom/Delete").gameObject.SetActive(true);
			basicPanel.transform.Find("Bottom/Back").gameObject.SetActive(true);
			// In edit mode the palette is also hidden while camera mode is on, along with zoom.
			if(isCameraMode){ //カメラモード中
				basicPanel.transform.Find("Bottom/Pallet").gameObject.SetActive(false);
				basicPanel.transform.Find("Minus").gameObject.SetActive(false);
				basicPanel.transform.Find("Plus").gameObject.SetActive(false);
			}else{
				basicPanel.transform.Find("Bottom/Pallet").gameObject.SetActive(true);
				basicPanel.transform.Find("Minus").gameObject.SetActive(true);
				basicPanel.transform.Find("Plus").gameObject.SetActive(true);
			}
		}

    }
	
	// メニュー関連
	public void actionBGMOnOff(){
		// The flag is flipped first, so the branches below act on the new state.
		mySound.setIsPlayBGM(!mySound.isPlayBGM);
		if(mySound.isPlayBGM){
			mySound.playBGM1();
		}else{
			mySound.stopBGM();
		}
		mySound.playSEBtnCommon();
		if(mySound.isPlayBGM){
			// While music is on, the OFF button is shown and the ON button hidden; the SE and
			// menu-open code use the same pairing.
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicON").gameObject.SetActive(false);
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicOFF").gameObject.SetActive(true);
		}else{
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicON").gameObject.SetActive(true);
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicOFF").gameObject.SetActive(false);
		}
	}
	
	public void actionSEOnOff(){
		mySound.setIsPlaySE(!mySound.isPlaySE);
		// The click sound is only requested when SE has just been turned on.
		if(mySound.isPlaySE){
			mySound.playSEBtnCommon();
		}
		if(mySound.isPlaySE){
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEON").gameObject.SetActive(false);
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEOFF").gameObject.SetActive(true);
		}else{
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEON").gameObject.SetActive(true);
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEOFF").gameObject.SetActive(false);
		}
	}
	
	public void actionBackToTitle() {
		mySound.playSEBtnCommon();
		// Music is stopped before the scene change.
		mySound.stopBGM();
		MyUtility.KickSplash();
		Application.LoadLevel("Title");
	}
	
	public void actionMenuOpen() {
		mySound.playSEBtnCommon();
		// A missing key reads as 1, so both buttons show the "on" state until a value is stored.
		int i = PlayerPrefs.GetInt(Define.prefKeySound, 1);
		if(i==1){
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicON").gameObject.SetActive(false);
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicOFF").gameObject.SetActive(true);
		}else{
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicON").gameObject.SetActive(true);
			menuPanel.transform.Find(JA_OR_EN+"/BtnMusicOFF").gameObject.SetActive(false);
		}
		
		i = PlayerPrefs.GetInt(Define.prefKeySE, 1);
		if(i==1){
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEON").gameObject.SetActive(false);
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEOFF").gameObject.SetActive(true);
		}else{
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEON").gameObject.SetActive(true);
			menuPanel.transform.Find(JA_OR_EN+"/BtnSEOFF").gameObject.SetActive(false);
		}
		menuPanel.SetActive(true);
	}
	
	public void actionMenuClose() {
		mySound.playSEBtnCommon();
		menuPanel.SetActive(false);
	}
}
