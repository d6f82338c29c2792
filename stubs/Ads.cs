// Stand-ins for the ad services (Heyzap, and the AdsManager of AdMob's banner and interstitials): they show
// nothing, keep what is shown and print each change.
using UnityEngine;

namespace Heyzap
{
	public class HZInterstitialAd
	{
		public static bool shown;

		public static void Show()
		{
			AdsManager.Set(ref shown, true, "Heyzap interstitial");
		}
	}
}

public class AdsManager
{
	static AdsManager shared = new AdsManager();
	public bool banner, admobInterstitial;

	public static AdsManager SharedObject()
	{
		return shared;
	}

	public virtual void ShowBanner()
	{
		Set(ref banner, true, "banner");
	}

	public virtual void HideBanner()
	{
		Set(ref banner, false, "banner");
	}

	public virtual void ShowAdmobInterstitial()
	{
		Set(ref admobInterstitial, true, "AdMob interstitial");
	}

	public virtual void HideAdmobInterstitial()
	{
		Set(ref admobInterstitial, false, "AdMob interstitial");
	}

	public virtual void HideHeyzapInterstitial()
	{
		Set(ref Heyzap.HZInterstitialAd.shown, false, "Heyzap interstitial");
	}

	public static void Set(ref bool state, bool value, string ad)
	{
		if (state != value) Debug.Log("ad: " + ad + (value ? " shown" : " hidden"));
		state = value;
	}
}
