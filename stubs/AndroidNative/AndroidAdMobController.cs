// Stand-in for the Android native plugin's AdMob controller: banners and interstitials that are printed, never fetched.
using System;
using UnityEngine;

public enum GADBannerSize
{
	MEDIUM_RECTANGLE
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	// The events the game listens to, by these names.
	private const string ON_INTERSTITIAL_AD_LOADED = "on_interstitial_ad_loaded";
	private const string ON_INTERSTITIAL_AD_OPENED = "on_interstitial_ad_opened";
	private const string ON_INTERSTITIAL_AD_CLOSED = "on_interstitial_ad_closed";

	private bool _isInited = false;
	private bool _isInterstitialLoaded = false;
	private int _bannerCount = 0;

	public void Init(string adUnitId)
	{
		_isInited = true;
		Console.Error.WriteLine("[ad] AdMob set up");
	}

	/// <summary>No ads are fetched here, so the unit id names nothing to load.</summary>
	public void SetInterstisialsUnitID(string unitId)
	{
	}

	public void LoadInterstitialAd()
	{
		if (!_isInited)
		{
			Console.Error.WriteLine("[ad] LoadInterstitialAd: AdMob is not set up (Init)");
			return;
		}
		_isInterstitialLoaded = true;
		Console.WriteLine("[ad] interstitial loaded");
		dispatch(ON_INTERSTITIAL_AD_LOADED);
	}

	/// <summary>Shows the loaded interstitial; the player dismisses it at once.</summary>
	public void ShowInterstitialAd()
	{
		if (!_isInterstitialLoaded)
		{
			Console.Error.WriteLine("[ad] ShowInterstitialAd: no interstitial loaded");
			return;
		}
		_isInterstitialLoaded = false;
		Console.WriteLine("[ad] interstitial shown");
		dispatch(ON_INTERSTITIAL_AD_OPENED);
		Console.WriteLine("[ad] interstitial closed");
		dispatch(ON_INTERSTITIAL_AD_CLOSED);
	}

	/// <summary>Makes a banner at the anchor; it shows once loaded, which here is at once.</summary>
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		if (!_isInited)
		{
			Console.Error.WriteLine("[ad] CreateAdBanner: AdMob is not set up (Init)");
		}
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(++_bannerCount, anchor, size);
		banner.Show();
		return banner;
	}
}
