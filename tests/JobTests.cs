/*
 * Plays the game through the host's text commands (click, press, move, release, wait, key, send)
 * and checks the loaded scene, the printed log lines, the saved settings file and the objects left
 * in the scene. Each class covers one scene or mode. Each test boots afresh through GameTest, so
 * no state carries between tests. Because GameObject.Find skips destroyed and inactive objects,
 * asserting Null on a name means the object is absent, destroyed or hidden.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The jobs of the loading and title scenes, run from the host as a player would.</summary>
public class TitleJobTests : GameTest
{
	[Fact]
	public void LoadingOpensTitleAfterEightSecondsOrOnATapAndBackQuits()
	{
		Program.Boot(720, 1280, 320);
		// Loading must still be scene 0 at 7.9 s and reach Title (scene 1) within another 0.1 s.
		Run("wait 7.9");
		Assert.Equal(0, Application.loadedLevel);
		Run("wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
		Open("Experiment");
		Assert.Equal(2, Application.loadedLevel);
		// Reboots so that Escape is pressed while Loading is showing.
		Program.Boot(720, 1280, 320);
		Assert.Contains("[app] quit", Run("key Escape"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void TheAdOpensTitleOnlyWhileSceneZeroIsLoaded()
	{
		Program.Boot(720, 1280, 320);
		// Two ad notices plus the eight-second timeout must still load Title exactly once.
		string printed = Run("send Acceptor AdmobInterstitialLoaded", "send Acceptor AdmobInterstitialLoaded", "wait 8");
		Assert.Single(Regex.Matches(printed, @"\[scene\] Title"));
		// From Easy (scene 3) a late ad notice must not switch scenes.
		Run("click Easy", "send Acceptor AdmobInterstitialLoaded");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void OneSoundObjectStartsTheMusicHalfASecondLaterAndKeepsItAcrossScenes()
	{
		Title();
		// The music starts between 0.45 and 0.55 s after Title loads.
		Assert.DoesNotContain("bgm1", Run("wait 0.45"));
		Assert.Contains("[sound] play bgm1 (loop)", Run("wait 0.1"));
		string printed = Run("click Experiment", "wait 1");
		Assert.Contains("[sound] se_btn_common", printed);
		// Entering Experiment plays the button sound without restarting the music, and exactly one
		// mySound object must exist afterwards.
		Assert.DoesNotContain("bgm1", printed);
		Assert.Single(Engine.Objects, go => go.name == "mySound");
	}

	[Fact]
	public void TitleShowsThePanelOfTheLanguageOpensEasyAndQuitsOnBack()
	{
		// Set before booting; Application.systemLanguage reads LANG each time it is queried,
		// overriding the English set in GameTest's constructor.
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Title();
		Assert.NotNull(Find("JA"));
		Assert.Null(Find("EN"));
		Assert.Contains("[sound] se_btn_common", Run("click Easy"));
		Assert.Equal(3, Application.loadedLevel);
		// The first Escape leaves Easy for Title, as the easy-mode test checks; the second quits.
		Run("key Escape", "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MoreAppsAndPromotionHandOverToTheNativeSide()
	{
		Title();
		string printed = Run("click MoreApps", "click Promotion");
		Assert.Contains("[native] open more apps list", printed);
		Assert.Contains("[native] open promotion wall", printed);
	}

	[Fact]
	public void TheReviewBalloonShowsOnALaterDayInJapaneseUntilThreeTaps()
	{
		string today = DateTime.Today.ToString("yyyyMMdd");
		Title();
		// An English launch must write nothing to the settings file.
		Assert.Equal("", SavedPrefs);
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Title();
		Assert.Null(Find("balloon"));
		// A Japanese launch records today as the first launch date but shows no balloon on that
		// same day.
		Assert.Contains("prefKeyFirstLaunchDate=" + today, SavedPrefs);
		// Backdates the first launch by one day. PlayerPrefs splits each line at its first '='.
		SavedPrefs = "prefKeyFirstLaunchDate=" + DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
		Title();
		Assert.NotNull(Find("balloon"));
		Assert.Contains(today, SavedPrefs);
		// Each of the three taps must open the review page.
		Assert.Equal(3, Regex.Matches(Run("click Review", "click Review", "click Review"), @"open store review page").Count);
		// Once the click count reaches three, the balloon stays hidden even long after the first
		// launch.
		SavedPrefs = "prefKeyFirstLaunchDate=20000101\nprefKeyPleaseClickCount=3";
		Title();
		Assert.Null(Find("balloon"));
	}
}

/// <summary>The jobs of experiment mode (scene Main), run from the host as a player would.</summary>
public class ExperimentJobTests : GameTest
{
	/// <summary>
	/// Looked up by name on each access, so it always reads the current scene's controller.
	/// </summary>
	static MainController Controller { get { return Find("MainController").GetComponent<MainController>(); } }

	[Fact]
	public void ADragLaysSeeThroughDominoesAcrossItsPathThatBecomeOneGroupOnRelease()
	{
		Open("Experiment");
		// The pointer is held without release, so the stroke is still being drawn when inspected.
		Run("press 360 640", "move 360 1000", "move 360 1000", "move 360 1000", "move 360 1000", "move 360 1000", "move 360 1000");
		Transform stroke = Find("touchDominosGO").transform;
		Assert.True(stroke.childCount >= 4);
		for (int i = 0; i < stroke.childCount; i++) {
			Transform d = stroke.GetChild(i);
			Assert.Equal("domino_transparent", d.renderer.material.name);
			// Every domino's forward axis must point along world +x, and neighbours must sit 1.4
			// apart in world positions.
			Assert.Equal(1, (d.rotation * Vector3.forward).x, 3);
			if (i > 0) {
				Assert.Equal(1.4f, (d.position - stroke.GetChild(i - 1).position).magnitude, 3);
			}
		}
		Run("release 360 1000");
		Transform group = Pieces.GetChild(0);
		Assert.Equal("Dominos", group.name);
		Domino[] dominoes = group.gameObject.GetComponentsInChildren<Domino>();
		// Distinct keeps first-seen order, so the first domino found must carry domino_first and
		// every later one domino.
		Assert.Equal(new[] { "domino_first", "domino" }, dominoes.Select(d => d.renderer.material.name).Distinct());
		Assert.All(dominoes, d => Assert.True(d.rigidbody.isKinematic));
		Drag(100, 300, 100, 700);
		Assert.DoesNotContain(Pieces.GetChild(1).gameObject.GetComponentsInChildren<Domino>(), d => d.isFirstDomino);
		// A tap without movement must add no entry and must remove the stroke object.
		Run("press 500 500", "release 500 500");
		Assert.Equal(2, Pieces.childCount);
		Assert.Null(Find("touchDominosGO"));
	}

	[Fact]
	public void APaletteItemFollowsThePointerAndIsPlacedOnlyOffTheUI()
	{
		Open("Experiment");
		// Pressing the palette button at (120, 128) picks the item and highlights btn2.
		Run("press 120 128");
		Assert.Equal("btn_select2_sel", Find("btn2").GetComponent<UISprite>().spriteName);
		Run("move 360 700");
		Vector3 preview = Find("tmpTapObject").transform.position;
		Run("release 360 700", "wait 0.1");
		Assert.Equal("btn_select2", Find("btn2").GetComponent<UISprite>().spriteName);
		Assert.Null(Find("tmpTapObject"));
		Assert.Equal("Can", Pieces.GetChild(0).name);
		// The placed Can must land exactly where the preview stood.
		Assert.Equal(preview, Pieces.GetChild(0).position);
		// A release at y 1152 is over the bottom UI, so nothing is placed.
		Run("press 520 128", "move 360 1152", "release 360 1152");
		Assert.Equal(1, Pieces.childCount);
		Run("press 280 128", "move 300 600", "release 300 600");
		Assert.Equal("Hitter", Pieces.GetChild(1).name);
		Assert.Equal(90, Pieces.GetChild(1).eulerAngles.y, 2);
	}

	[Fact]
	public void StartFreesEveryPieceAndPushesTheFirstDominoAndStopPutsThemBack()
	{
		Open("Experiment");
		Run("click StartStop");
		Assert.Equal("btn_start_e", Find("StartStop").GetComponent<UISprite>().spriteName);
		Drag(360, 640, 360, 1000);
		Run("press 120 128", "move 500 700", "release 500 700");
		// Bodies are captured before Start so that the same objects can be checked again after
		// Stop.
		Rigidbody[] bodies = Pieces.gameObject.GetComponentsInChildren<Rigidbody>();
		Domino first = Pieces.GetChild(0).GetChild(0).GetComponent<Domino>();
		Vector3 place = first.transform.position;
		Run("click StartStop");
		Assert.All(bodies, b => Assert.False(b.isKinematic));
		// No torque is applied at the instant of Start; 2800 on x arrives only after a short wait.
		Assert.Equal(Vector3.zero, first.rigidbody.addedTorque);
		Run("wait 0.05");
		Assert.True(first.isFirstDomino);
		Assert.Equal(2800, first.rigidbody.addedTorque.x, 1);
		Assert.Equal("btn_stop_e", Find("StartStop").GetComponent<UISprite>().spriteName);
		Assert.Null(Find("Pallet"));
		// Moves the first domino so the test can check that Stop restores its saved place.
		first.transform.position = place + Vector3.forward;
		Run("click StartStop");
		Assert.All(bodies, b => Assert.True(b.isKinematic));
		Assert.Equal(place, first.transform.position);
		Assert.Equal("btn_start_e", Find("StartStop").GetComponent<UIButton>().normalSprite);
		Assert.NotNull(Find("Pallet"));
	}

	[Fact]
	public void UndoRemovesTheNewestEntryAndTrashClearsAllAndTheFirstMark()
	{
		Open("Experiment");
		Drag(360, 640, 360, 1000);
		Drag(100, 300, 100, 700);
		// Back undoes only the newest entry, the Can, leaving the two strokes.
		Run("press 120 128", "move 500 700", "release 500 700", "click Back", "wait 0.05");
		Assert.Equal(new[] { "Dominos", "Dominos" }, Enumerable.Range(0, Pieces.childCount).Select(i => Pieces.GetChild(i).name));
		Run("click Delete", "wait 0.05");
		Assert.Equal(0, Pieces.childCount);
		// Delete also resets the first-domino flag, so the next stroke gets a first domino again.
		Assert.False(Controller.isFirstDominoAppeared);
		Drag(100, 300, 100, 700);
		Assert.True(Pieces.GetChild(0).GetChild(0).GetComponent<Domino>().isFirstDomino);
	}

	[Fact]
	public void ZoomTweensBothStaticCamerasBetweenTwentyFiveAndForty()
	{
		Open("Experiment");
		Run("click Minus", "wait 0.2");
		Assert.InRange(Controller.normalCamera.orthographicSize, 26f, 39f);
		Run("wait 0.25");
		// The exact comparison needs the tween's last step to send its end value, as iTween.Update
		// does once elapsed reaches time.
		Assert.Equal(40, Controller.normalCamera.orthographicSize);
		Assert.Equal(40, Controller.touchObjectCamera.orthographicSize);
		Run("click Minus", "wait 0.5");
		// Zoom is clamped: a second Minus stays at 40.
		Assert.Equal(40, Controller.normalCamera.orthographicSize);
		Run("click Plus", "wait 0.5", "click Plus", "wait 0.5");
		Assert.Equal(25, Controller.touchObjectCamera.orthographicSize);
	}

	[Fact]
	public void CameraModeLooksAtTheCentreFromTheDynamicCameraWithoutZoomOrPalette()
	{
		Open("Experiment");
		Run("click CameraMode");
		Camera dynamic = Controller.dynamicCameras[1];
		Assert.Same(dynamic, Camera.main);
		// The dynamic camera must face the origin, so its forward axis equals its negated
		// normalised position.
		Assert.Equal(-dynamic.transform.position.normalized, dynamic.transform.rotation * Vector3.forward);
		Assert.Null(Find("Minus"));
		Assert.Null(Find("Plus"));
		Assert.Null(Find("Pallet"));
		// Drawing still works in camera mode.
		Drag(360, 640, 360, 900);
		Assert.Equal(1, Pieces.childCount);
		Run("click CameraMode");
		Assert.Same(Controller.normalCamera, Camera.main);
		Assert.NotNull(Find("Pallet"));
	}

	[Theory]
	[InlineData("Experiment")]
	[InlineData("Easy")]
	public void TheMenuTogglesAndSavesMusicAndSoundsAndReturnsToTitle(string mode)
	{
		// Written before boot so that the menu opens with sounds off and music on.
		SavedPrefs = "prefKeySE=0";
		Open(mode);
		Run("click Menu");
		// The button shown is the one that toggles the current state: MusicOFF while music plays,
		// SEON while sounds are off.
		Assert.NotNull(Find("BtnMusicOFF"));
		Assert.Null(Find("BtnMusicON"));
		Assert.NotNull(Find("BtnSEON"));
		Assert.Null(Find("BtnSEOFF"));
		Assert.DoesNotContain("bgm1", Run("click BtnMusicOFF", "wait 1"));
		Assert.Contains("prefKeySound=0", SavedPrefs);
		Assert.Contains("[sound] se_btn_common", Run("click BtnSEON"));
		Assert.Contains("prefKeySE=1", SavedPrefs);
		Assert.Contains("[sound] play bgm1", Run("click BtnMusicON", "wait 0.6"));
		Run("click Close");
		Assert.Null(Find("MenuPanel"));
		string printed = Run("click Menu", "click Title");
		// Leaving through the menu must stop the music and request the interstitial ad.
		Assert.Contains("[sound] stop bgm1", printed);
		Assert.Contains("[native] open interstitial ad", printed);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Theory]
	[InlineData("Experiment", 720, 1280, 320, 65)]
	[InlineData("Experiment", 1200, 1920, 240, 55)]
	[InlineData("Easy", 720, 1280, 320, 65)]
	[InlineData("Easy", 1200, 1920, 240, 55)]
	public void TheBottomBarIsLiftedAboveTheBanner(string mode, int width, int height, float dpi, int absolute)
	{
		Program.Boot(width, height, dpi);
		Run("click LoadingPanel", "click " + mode);
		// The bar's absolute bottom offset depends on screen size and dpi: 65 on a 720×1280 screen
		// at 320 dpi, 55 on a 1200×1920 screen at 240 dpi.
		Assert.Equal(absolute, Find("Bottom").GetComponent<UIWidget>().bottomAnchor.absolute);
	}
}

/// <summary>The jobs of easy mode (scene MainEasy), run from the host as a player would.</summary>
public class EasyJobTests : GameTest
{
	/// <summary>
	/// The names of the Pieces children, in child order.
	/// </summary>
	static string[] Entries { get { return Enumerable.Range(0, Pieces.childCount).Select(i => Pieces.GetChild(i).name).ToArray(); } }

	[Fact]
	public void AChainTakesOneColourAndFallsATapDropsABallAndANewChainDropsTheOldest()
	{
		Open("Easy");
		Drag(360, 640, 360, 1000);
		DominoForEasy[] chain = Pieces.GetChild(0).gameObject.GetComponentsInChildren<DominoForEasy>();
		Assert.True(chain[0].isFirstDomino);
		Assert.Single(chain.Skip(1).Select(d => d.renderer.material.name).Distinct());
		// Unlike experiment mode, easy-mode dominoes are free to move as soon as the chain is
		// laid.
		Assert.All(chain, d => Assert.False(d.rigidbody.isKinematic));
		Run("wait 0.05");
		Assert.NotEqual(Vector3.zero, chain[0].rigidbody.addedTorque);
		Run("press 100 300", "release 100 300");
		Drag(600, 300, 600, 700);
		Run("wait 0.05");
		// After a chain, a ball and a second chain, only the ball and the newer chain remain.
		Assert.Equal(new[] { "Sphere", "Dominos" }, Entries);
		Run("click Delete", "wait 0.05");
		Assert.Empty(Entries);
		Drag(600, 300, 600, 700);
		Drag(100, 300, 100, 700);
		Assert.Equal(new[] { "Dominos", "Dominos" }, Entries);
		// Escape leaves easy mode for Title.
		Run("key Escape");
		Assert.Equal(1, Application.loadedLevel);
	}

}

/// <summary>The jobs that no scene reaches here, on the game's own components.</summary>
public class ComponentJobTests : GameTest
{
	[Fact]
	public void ADominoHitFasterThanFourSoundsAtMostOnceATenthOfASecondWithSEOn()
	{
		Open("Experiment");
		GameObject domino = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Domino"), Vector3.zero, Quaternion.identity);
		Collider other = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Domino"), Vector3.zero, Quaternion.identity)).collider;
		// SendMessage calls OnCollisionEnter directly, public or not, with a hand-built collision.
		// Printed returns only the output of that one call.
		Func<Collider, float, string> hit = (c, speed) => Printed(() => domino.SendMessage("OnCollisionEnter", new Collision { collider = c, relativeVelocity = new Vector3(0, 0, speed) }));
		Assert.Contains("[sound] se_domino", hit(other, 5));
		Assert.Equal("", hit(other, 5));
		Run("wait 0.12");
		Assert.Equal("", hit(other, 4));
		// Hits against the floor make no sound.
		Assert.Equal("", hit(Find("floor").collider, 5));
		Assert.Contains("[sound] se_domino", hit(other, 5));
		Run("wait 0.12", "click Menu", "click BtnSEOFF", "click Close");
		Assert.Equal("", hit(other, 5));
	}

	[Fact]
	public void TheViewportSetsItsCameraFromItsTwoCorners()
	{
		// Builds a hand-made scene rather than booting the game.
		Engine.Reset();
		Screen.width = 1000;
		Screen.height = 500;
		UIViewport viewport = null;
		Engine.AddScene("Viewport", () => {
			GameObject source = new GameObject("source") { tag = "MainCamera" };
			source.AddComponent<Camera>().orthographicSize = 250;
			source.transform.position = new Vector3(500, 250, -10);
			viewport = new GameObject("viewport").AddComponent<UIViewport>();
			viewport.gameObject.AddComponent<Camera>();
			viewport.topLeft = new GameObject("topLeft").transform;
			viewport.topLeft.position = new Vector3(100, 400, 0);
			viewport.bottomRight = new GameObject("bottomRight").transform;
			viewport.bottomRight.position = new Vector3(600, 100, 0);
			viewport.fullSize = 10;
		});
		Engine.Start();
		Engine.Frame();
		Rect rect = viewport.camera.rect;
		// Expected values: the source camera's half-height of 250 on a 2:1 screen spans x 0–1000
		// and y 0–500. So topLeft maps to (0.1, 0.8) and bottomRight to (0.6, 0.2), giving x 0.1,
		// y 0.2, width 0.5, height 0.6.
		Assert.Equal(new[] { 0.1f, 0.2f, 0.5f, 0.6f }, new[] { rect.x, rect.y, rect.width, rect.height }.Select(f => (float)Math.Round(f, 4)));
		// The full size of 10 times the height of 0.6 gives 6.
		Assert.Equal(6, viewport.camera.orthographicSize, 3);
	}
}
