using UnityEngine;

/// <summary>
/// Language and screen checks, and the hand-over to the phone's native side for ads and the store.
/// </summary>
public class MyUtility
{
	public static bool isJP()
	{
		return Application.systemLanguage == SystemLanguage.Japanese;
	}

	/// <summary>Pixels per density-independent pixel.</summary>
	public static float ScreenScale()
	{
		return Screen.dpi / 160f;
	}

	/// <summary>A tablet's shorter side is at least 600 density-independent pixels.</summary>
	public static bool IsTablet()
	{
		return Mathf.Min(Screen.width, Screen.height) / ScreenScale() >= 600;
	}

	public static void KickMoreApps()
	{
		NativePlugin.Open("more apps list");
	}

	public static void KickPromotion()
	{
		NativePlugin.Open("promotion wall");
	}

	public static void KickPlease()
	{
		NativePlugin.Open("store review page");
	}

	public static void KickSplash()
	{
		NativePlugin.Open("interstitial ad");
	}
}
