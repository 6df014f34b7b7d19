/*
 * Checks mouse-position averaging, saved sound settings, domino colouring and tablet detection;
 * each test sets its own prefs, screen or spawned objects before asserting.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void TheSmootherAveragesTheLastFivePointsAndStartsAfreshOnReset()
	{
		MousePositionSmoother smoother = new MousePositionSmoother();
		smoother.create();
		Assert.Equal(new Vector3(2, 0, 0), smoother.append(new Vector3(2, 0, 0)));
		Assert.Equal(new Vector3(3, 0, 0), smoother.append(new Vector3(4, 0, 0)));
		for (int i = 0; i < 3; i++) {
			smoother.append(new Vector3(10, 0, 0));
		}
		// The window keeps the last five points, 4,10,10,10,10, so the mean is 44/5 = 8.8.
		Assert.Equal(new Vector3(8.8f, 0, 0), smoother.append(new Vector3(10, 0, 0)));
		smoother.reset();
		// Reset empties the history, so the next point returns unchanged.
		Assert.Equal(new Vector3(-1, 0, 5), smoother.append(new Vector3(-1, 0, 5)));
	}

	[Fact]
	public void SavedSettingsKeepMusicAndClicksOffFromTheStart()
	{
		// With both sound prefs off, the click must still act but print no [sound] line.
		SavedPrefs = "prefKeySound=0\nprefKeySE=0";
		Title();
		string printed = Run("wait 1", "click MoreApps");
		Assert.DoesNotContain("[sound]", printed);
		Assert.Contains("[native] open more apps list", printed);
	}

	[Fact]
	public void AnEasyDominoTakesItsColourARandomOneWhenPastTheEndOrTheFirstColour()
	{
		Open("Easy");
		DominoForEasy[] dominoes = new DominoForEasy[3];
		for (int i = 0; i < 3; i++) {
			dominoes[i] = ((GameObject)Object.Instantiate(Resources.Load("DominoForEasy"), Vector3.zero, Quaternion.identity)).GetComponent<DominoForEasy>();
		}
		dominoes[0].debut(3);
		dominoes[1].debut(12);
		dominoes[2].setFirstDomino();
		dominoes[2].debut(3);
		Assert.Equal("domino_color4", dominoes[0].renderer.material.name);
		// Index 12 lies past the colour list, so any normal material passes.
		Assert.Contains(dominoes[1].renderer.material, dominoes[1].normalMaterial);
		Assert.Equal("domino_first", dominoes[2].renderer.material.name);
	}

	[Theory]
	[InlineData(720, 1280, 320, false)]
	[InlineData(1920, 1200, 320, true)]
	[InlineData(1198, 1920, 320, false)]
	public void ATabletHasAShorterSideOfAtLeast600DensityIndependentPixels(int width, int height, float dpi, bool tablet)
	{
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		// Shorter side over dpi/160: 720/2 = 360 and 1198/2 = 599 fall short; 1200/2 = 600
		// qualifies.
		Assert.Equal(tablet, MyUtility.IsTablet());
	}
}
