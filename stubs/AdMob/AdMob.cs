// Stand-in for the Prime31 AdMob plug-in (Android calls AdMobAndroid, iOS binding AdMobBinding):
// there is one banner on the "phone"; the calls create, hide, show and destroy it, log what they
// do, and keep its state in AdMobAndroid.banner for the host and tests to read.
using UnityEngine;

// The project spells the smart banner two ways; both name the same banner size.
public enum AdMobAndroidAd
{
	SmartBanner,
	smartBanner = SmartBanner,
}

public enum AdMobAdPlacement
{
	TopCenter,
}

// The banner's state: None (never made, or destroyed), Shown or Hidden.
internal enum AdMobBannerState
{
	None,
	Shown,
	Hidden,
}

public class AdMobAndroid
{
	internal static AdMobBannerState banner { get; private set; }

	// A new banner replaces the one there is, as there is room for one.
	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("[AdMob] " + (banner == AdMobBannerState.None ? "" : "replacing the banner with ") + type + " banner at " + placement + ", shown");
		banner = AdMobBannerState.Shown;
	}

	public static void hideBanner(bool shouldHide)
	{
		if (banner == AdMobBannerState.None)
		{
			Debug.Log("[AdMob] no banner to " + (shouldHide ? "hide" : "show"));
			return;
		}
		banner = shouldHide ? AdMobBannerState.Hidden : AdMobBannerState.Shown;
		Debug.Log("[AdMob] banner " + (shouldHide ? "hidden" : "shown"));
	}

	public static void destroyBanner()
	{
		DestroyBanner("[AdMob]");
	}

	internal static void DestroyBanner(string caller)
	{
		if (banner == AdMobBannerState.None)
		{
			Debug.Log(caller + " no banner to destroy");
			return;
		}
		banner = AdMobBannerState.None;
		Debug.Log(caller + " banner destroyed");
	}
}

public class AdMobBinding
{
	// The same banner: the game removes it through this binding too.
	public static void destroyBanner()
	{
		AdMobAndroid.DestroyBanner("[AdMob] (iOS binding)");
	}
}
