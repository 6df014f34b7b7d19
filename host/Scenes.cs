/*
 * Builds everything the console host plays. Register makes the prefabs at once inside
 * Engine.Build, so they exist without their scripts woken. It then lists the four scene builders,
 * whose order of registration is their index: Loading is 0, Title 1, Main 2 and MainEasy 3, so
 * Engine.Start opens Loading. A builder runs only when Engine.Load builds its scene, which then
 * wakes the objects it made. Each builder starts with a UI camera, and every widget's pixel place
 * is read from Screen.width and Screen.height at that moment, so the screen must be set before a
 * scene loads.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's four scenes and its prefabs, holding the objects and names that the scripts look up,
/// with buttons wired to the controllers' actions as the scenes' UI bindings would. Places of widgets
/// are fractions of the screen; art and sounds are blank placeholders with a name.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Prefabs run inside Engine.Build, so MySound, Domino, TouchObject and the rest get no
		// Awake or OnEnable here; Engine.Instantiate wakes each clone instead.
		Engine.Build(Prefabs);
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("Title", Title);
		Engine.AddScene("Main", MainScene);
		Engine.AddScene("MainEasy", MainEasy);
	}

	static void Loading()
	{
		UICameraObject();
		Obj("Acceptor").AddComponent<Acceptor>();
		// A full-screen, centred widget with a UIButton, so a click anywhere calls ActionTitle on
		// the LoadingScript that shares its object.
		GameObject panel = Widget<UIWidget>("LoadingPanel", null, 0.5f, 0.5f, Screen.width, Screen.height).gameObject;
		panel.AddComponent<UIButton>().onClick = panel.AddComponent<LoadingScript>().ActionTitle;
	}

	static void Title()
	{
		UICameraObject();
		TitleController title = Obj("TitleController").AddComponent<TitleController>();
		GameObject panel = Obj("BasicPanel");
		foreach (string language in new[] { "EN", "JA" }) {
			Transform l = Obj(language, panel.transform, false).transform;
			// On 720 by 1280, Easy sits at (360, 768), and the three bottom buttons sit at x 144,
			// 360 and 576, y 256.
			Button("Easy", l, 0.5f, 0.6f, title.actionStartEasy);
			Button("Experiment", l, 0.5f, 0.45f, title.actionStartExpr);
			Button("MoreApps", l, 0.2f, 0.2f, title.actionMoreApps);
			Button("Promotion", l, 0.5f, 0.2f, title.actionPromo);
			Button("Review", l, 0.8f, 0.2f, title.actionHyoka);
			if (language == "JA") {
				// The balloon is inactive itself as well as under an inactive group, so it stays
				// hidden even once JA is turned on.
				Widget<UISprite>("balloon", l, 0.8f, 0.28f, 200, 80).gameObject.SetActive(false);
			}
		}
	}

	static void MainScene()
	{
		UICameraObject();
		MainController main = Obj("MainController").AddComponent<MainController>();
		// normalCamera and dynamicCamera1 are both tagged MainCamera, but the dynamic cameras are
		// disabled, so Camera.main, which takes an enabled tagged camera, gives normalCamera.
		main.normalCamera = GameCamera("normalCamera", true);
		main.touchObjectCamera = GameCamera("touchObjectCamera", false);
		main.dynamicCameras = new[] { DynamicCamera("dynamicCamera0", false), DynamicCamera("dynamicCamera1", true) };
		Floor();
		Transform root = UIRootObject();
		foreach (string language in new[] { "EN", "JA" }) {
			string e = language == "EN" ? "_e" : "";
			Transform panel = Obj("BasicPanel_" + language, root, false).transform;
			Transform bottom = Bottom(panel);
			Transform pallet = Obj("Pallet", bottom).transform;
			for (int i = 1; i <= 7; i++) {
				// Seven of nine equal columns at x = (i - 0.5) / 9. On 720 wide, btn1 is at 40 and
				// btn7 at 520, which leaves 600 and 680 to Delete and Back. btn1 and btn7 have
				// their own sprites; btn2 to btn6 share btn_select2.
				UIEventTrigger trigger = Widget<UISprite>("btn" + i, pallet, (i - 0.5f) / 9, 0.1f, 60, 78, i == 1 || i == 7 ? "btn_select" + i : "btn_select2").gameObject.AddComponent<UIEventTrigger>();
				// A UIEventTrigger rather than a UIButton, so both press and release reach the
				// controller, with UIEventTrigger.current telling which of the seven was touched.
				trigger.onPress = main.actionPressItem;
				trigger.onRelease = main.actionReleaseItem;
			}
			Button("Delete", bottom, 7.5f / 9, 0.1f, main.actionTrash);
			Button("Back", bottom, 8.5f / 9, 0.1f, main.actionBack);
			Button("StartStop", panel, 0.5f, 0.9f, main.actionStart, "btn_start" + e);
			// Places are set in screen pixels after parenting, so the label and its back share the
			// same screen point.
			Widget<UISprite>("text_mode", Widget<UISprite>("text_mode_back", panel, 0.5f, 0.96f, 300, 40).transform, 0.5f, 0.96f, 78, 12, "text_edit" + e);
			Button("Minus", panel, 0.9f, 0.75f, main.actionZoomOut);
			Button("Plus", panel, 0.9f, 0.82f, main.actionZoomIn);
			Button("CameraMode", panel, 0.1f, 0.9f, main.actionCamera);
			Button("Menu", panel, 0.9f, 0.9f, main.actionMenuOpen);
		}
		MenuPanel(root, main.actionBGMOnOff, main.actionSEOnOff, main.actionMenuClose, main.actionBackToTitle);
	}

	static void MainEasy()
	{
		UICameraObject();
		MainEasyController easy = Obj("MainController").AddComponent<MainEasyController>();
		GameCamera("normalCamera", true);
		Floor();
		Transform root = UIRootObject();
		Transform panel = Obj("BasicPanel", root, false).transform;
		// Delete sits outside the language groups, so one button serves both languages; only the
		// mode label differs per language.
		Button("Delete", Bottom(panel), 0.9f, 0.1f, easy.actionTrash);
		foreach (string language in new[] { "EN", "JA" }) {
			Widget<UISprite>("text_mode", Obj(language, panel, false).transform, 0.5f, 0.96f, 78, 12, language == "EN" ? "text_easy_e" : "text_easy");
		}
		Button("Menu", panel, 0.9f, 0.9f, easy.actionMenuOpen);
		MenuPanel(root, easy.actionBGMOnOff, easy.actionSEOnOff, easy.actionMenuClose, easy.actionBackToTitle);
	}

	static void Prefabs()
	{
		GameObject sound = Obj("mySound");
		MySound mySound = sound.AddComponent<MySound>();
		sound.AddComponent<AudioSource>();
		mySound.bgm1 = new AudioClip("bgm1");
		mySound.se_btn_common = new AudioClip("se_btn_common");
		mySound.se_domino = new AudioClip("se_domino");
		Resources.Add("mySound", sound);

		Domino domino = Piece("Domino", "domino", new Vector3(1, 4, 0.4f)).AddComponent<Domino>();
		domino.tag = "domino";
		domino.transMaterial = new Material("domino_transparent");
		domino.normalMaterial = new Material("domino");
		domino.firstMaterial = new Material("domino_first");
		Resources.Add("Domino", domino.gameObject);

		DominoForEasy easy = Piece("DominoForEasy", "domino", new Vector3(1, 4, 0.4f)).AddComponent<DominoForEasy>();
		easy.tag = "domino";
		// Shares Domino's transparent and first Material objects; only the normal look is an
		// array, domino_color1 to domino_color12.
		easy.transMaterial = domino.transMaterial;
		easy.firstMaterial = domino.firstMaterial;
		easy.normalMaterial = new Material[12];
		for (int i = 0; i < 12; i++) {
			easy.normalMaterial[i] = new Material("domino_color" + (i + 1));
		}
		Resources.Add("DominoForEasy", easy.gameObject);

		// Sphere and the _transparent pieces get no box, and Physics.Raycast meets only
		// BoxColliders, so rays pass through them.
		GameObject sphere = Piece("Sphere", "sphere", null);
		sphere.AddComponent<Rigidbody>();
		Resources.Add("Sphere", sphere);
		foreach (string name in new[] { "Can", "Hitter" }) {
			GameObject item = Obj(name);
			item.AddComponent<TouchObject>();
			if (name == "Hitter") {
				item.AddComponent<Renderer>().material = new Material("hitter_handle");
				item.AddComponent<Rigidbody>();
			}
			// Can and Hitter are each a holder with TouchObject and a child Obj that carries the
			// box, renderer and Rigidbody; Hitter's holder also has its own renderer and body.
			Piece("Obj", name.ToLower(), Vector3.one).AddComponent<Rigidbody>().transform.parent = item.transform;
			Resources.Add(name, item);
		}
		foreach (string name in new[] { "Sphere", "Can", "Hitter" }) {
			Resources.Add(name + "_transparent", Piece(name + "_transparent", name.ToLower() + "_transparent", null));
		}
	}

	/// <summary>An object with a renderer and, given a size, a box collider.</summary>
	static GameObject Piece(string name, string material, Vector3? size)
	{
		GameObject go = Obj(name);
		go.AddComponent<Renderer>().material = new Material(material);
		if (size != null) {
			go.AddComponent<BoxCollider>().size = size.Value;
		}
		return go;
	}

	static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// UICamera's Update turns the pointer into OnPress and OnClick, so a scene without this object
	/// takes no touches.
	/// </summary>
	static void UICameraObject()
	{
		GameObject go = Obj("UI Camera");
		go.AddComponent<Camera>();
		go.AddComponent<UICamera>();
	}

	/// <summary>Looks down on the floor from above, the screen's top towards +z.</summary>
	static Camera GameCamera(string name, bool main)
	{
		GameObject go = Obj(name);
		// Euler(90, 0, 0) turns the view's forward to -y and its up to +z. With size 25 on 720 by
		// 1280, the view spans z -25 to 25 and x about -14.06 to 14.06, and the top middle of the
		// screen casts a ray down from (0, 100, 25).
		go.transform.position = new Vector3(0, 100, 0);
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		if (main) {
			go.tag = "MainCamera";
		}
		Camera c = go.AddComponent<Camera>();
		c.orthographicSize = 25;
		return c;
	}

	static Camera DynamicCamera(string name, bool main)
	{
		// Keeps GameCamera's downward turn and only moves and widens it; being disabled,
		// Camera.main skips it.
		Camera c = GameCamera(name, main);
		c.transform.position = new Vector3(0, 60, -60);
		c.orthographicSize = 40;
		c.enabled = false;
		return c;
	}

	static void Floor()
	{
		GameObject floor = Piece("floor", "floor", new Vector3(200, 1, 200));
		// A 200 by 1 by 200 box centred at y -0.5, so its top face is the plane y = 0.
		floor.transform.position = new Vector3(0, -0.5f, 0);
	}

	static Transform UIRootObject()
	{
		GameObject root = Obj("UI Root");
		root.AddComponent<UIRoot>().manualHeight = 640;
		return root.transform;
	}

	/// <summary>The bottom bar, which takes the touches between its buttons.</summary>
	static Transform Bottom(Transform panel)
	{
		// The full screen width and 110 pixels high, centred at a tenth of the height: on a 1280
		// screen that is y 128, spanning 73 to 183.
		UIWidget bottom = Widget<UIWidget>("Bottom", panel, 0.5f, 0.1f, Screen.width, 110);
		// A UIButton without onClick makes the bar take input, so UICamera finds the bar here
		// instead of falling through to fallThrough.
		bottom.gameObject.AddComponent<UIButton>();
		return bottom.transform;
	}

	/// <summary>The menu over the whole screen, with its EN and JA buttons.</summary>
	static void MenuPanel(Transform root, Action music, Action se, Action close, Action title)
	{
		GameObject menu = Widget<UIWidget>("MenuPanel", root, 0.5f, 0.5f, Screen.width, Screen.height).gameObject;
		menu.AddComponent<UIButton>();
		menu.SetActive(false);
		foreach (string language in new[] { "EN", "JA" }) {
			Transform l = Obj(language, menu.transform, false).transform;
			Button("BtnMusicON", l, 0.5f, 0.6f, music);
			Button("BtnMusicOFF", l, 0.5f, 0.6f, music);
			Button("BtnSEON", l, 0.5f, 0.5f, se);
			Button("BtnSEOFF", l, 0.5f, 0.5f, se);
			Button("Close", l, 0.5f, 0.35f, close);
			Button("Title", l, 0.5f, 0.25f, title);
		}
	}

	static T Widget<T>(string name, Transform parent, float x, float y, int width, int height, string sprite = null) where T : UIWidget, new()
	{
		T w = Obj(name, parent).AddComponent<T>();
		// Only the place follows the screen; the size stays in pixels, so a Button is 120 by 100
		// on any screen.
		w.transform.position = new Vector3(x * Screen.width, y * Screen.height, 0);
		w.SetDimensions(width, height);
		if (w is UISprite) {
			(w as UISprite).spriteName = sprite ?? name;
		}
		return w;
	}

	static void Button(string name, Transform parent, float x, float y, Action onClick, string sprite = null)
	{
		UIButton b = Widget<UISprite>(name, parent, x, y, 120, 100, sprite).gameObject.AddComponent<UIButton>();
		b.normalSprite = sprite ?? name;
		b.onClick = onClick;
	}
}
