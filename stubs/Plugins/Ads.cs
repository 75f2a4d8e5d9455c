// Stand-in for the ad SDKs: Google Mobile Ads (GoogleMobileAds.Api), Unity Ads (UnityEngine.Advertisements), Tapjoy (TapjoyUnity), IGAWorks Adpopcorn/Adbrix: nothing shown, calls logged.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

	public class AdRequest
	{
		public class Builder { public AdRequest Build() { return new AdRequest(); } }
	}

	public class AdSize
	{
		public static readonly AdSize Leaderboard = new AdSize(728, 90);
		public int width, height;
		public AdSize(int w, int h) { width = w; height = h; }
	}

	public class BannerView
	{
		string m_unit;
		public BannerView(string adUnitId, AdSize size, AdPosition position) { m_unit = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("AdMob banner " + m_unit + ": load (no ads here)"); }
		public void Show() { Debug.Log("AdMob banner " + m_unit + ": show (nothing shown)"); }
		public void Hide() { Debug.Log("AdMob banner " + m_unit + ": hide"); }
	}

	public class InterstitialAd
	{
		string m_unit;
		public InterstitialAd(string adUnitId) { m_unit = adUnitId; }
		public void LoadAd(AdRequest request) { Debug.Log("AdMob interstitial " + m_unit + ": load (no ads here)"); }
		public void Show() { Debug.Log("AdMob interstitial " + m_unit + ": show (nothing shown)"); }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions { public Action<ShowResult> resultCallback; }

	public static class Advertisement
	{
		static bool s_initialized;
		public static bool isSupported { get { return true; } }	// Android is a supported platform
		public static void Initialize(string appId) { s_initialized = true; Debug.Log("Unity Ads: initialized " + appId); }

		// The video is not shown; once initialized it reports that it played to the end.
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = s_initialized ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Unity Ads: " + placementId + " " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}

namespace TapjoyUnity
{
	public class Tapjoy
	{
		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId) { Debug.Log("Tapjoy: purchase " + productId + " " + productPrice + " " + currencyCode); }
	}
}

public class AdpopcornPluginAOS
{
	static readonly AdpopcornPluginAOS s_instance = new AdpopcornPluginAOS();
	public static AdpopcornPluginAOS GetInstance() { return s_instance; }
	public void setUsn(string usn) { Debug.Log("Adbrix: user " + usn); }
	public void AdbrixStartSession() { Debug.Log("Adbrix: session start"); }
	public void AdbrixEndSession() { Debug.Log("Adbrix: session end"); }
	public void AdbrixBuy(string name, string item) { Debug.Log("Adbrix: buy " + name + " " + item); }
}
