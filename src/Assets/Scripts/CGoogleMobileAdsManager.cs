/*
 * Creates one AdMob banner (leaderboard size, top of the screen) and one interstitial when the
 * component starts, and loads both with the same request. Its static show and hide methods work
 * only after Start has run, because the ad objects are created there.
 */
using UnityEngine;

public class CGoogleMobileAdsManager : MonoBehaviour
{
	/// <summary>
	/// Static, so the static show and hide methods can reach the instance made in Start; it is null
	/// before then.
	/// </summary>
	public static GoogleMobileAds.Api.BannerView bannerView;
	public static GoogleMobileAds.Api.InterstitialAd interstitial;
	public int m_Percent;

	void Start()
	{
		interstitial = new GoogleMobileAds.Api.InterstitialAd("YOUR_AD_UNIT_ID");
		bannerView = new GoogleMobileAds.Api.BannerView("YOUR_AD_UNIT_ID", GoogleMobileAds.Api.AdSize.Leaderboard, GoogleMobileAds.Api.AdPosition.Top);


		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		interstitial.LoadAd(request);
	}

	void Update()
	{
	}

	public static void BannerHide() 
	{
		bannerView.Hide();
	}

	public static void BannerShow() 
	{
		bannerView.Show();
	}

	public static void Interstitial_Show() 
	{
		interstitial.Show();
	}

}
