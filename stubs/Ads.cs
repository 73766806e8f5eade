// Stand-ins for the ad services the scripts call: Unity Ads (UnityEngine.Advertisements), the AdMob
// plug-in (AdmobAd) and the ad helper AdsTest with its AdMob and Chartboost interstitials. They show
// nothing: each call prints which ad was asked for.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		public static bool IsReady () {
			return true;
		}

		public static void Show () {
			Console.WriteLine ("[ad] Unity Ads video");
		}
	}
}

public class AdmobAd {
	public enum BannerAdType { Banner }
	public enum AdLayout { Left }

	static readonly AdmobAd instance = new AdmobAd ();

	public static AdmobAd Instance () {
		return instance;
	}

	public void LoadBannerAd (BannerAdType type, AdLayout layout) {
		Console.WriteLine ("[ad] AdMob banner loaded: " + type + ", " + layout);
	}

	public void ShowBannerAd () {
		Console.WriteLine ("[ad] AdMob banner shown");
	}
}

public static class AdsTest {
	public static void _ShowAdmobIntertitial () {
		Console.WriteLine ("[ad] AdMob interstitial");
	}

	public static void _ShowChartboostIntertitial () {
		Console.WriteLine ("[ad] Chartboost interstitial");
	}
}
