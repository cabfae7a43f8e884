// Stand-in for the Android native plugin's AdMob controller: banners and interstitials that are recorded and printed, never fetched.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public enum GADBannerSize
{
	BANNER,
	SMART_BANNER,
	FULL_BANNER,
	LEADERBOARD,
	MEDIUM_RECTANGLE
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public const string ON_INTERSTITIAL_AD_LOADED = "on_interstitial_ad_loaded";
	public const string ON_INTERSTITIAL_AD_FAILED_LOADING = "on_interstitial_ad_failed_loading";
	public const string ON_INTERSTITIAL_AD_OPENED = "on_interstitial_ad_opened";
	public const string ON_INTERSTITIAL_AD_CLOSED = "on_interstitial_ad_closed";

	private bool _isInited = false;
	private string _adUnitId = string.Empty;
	private string _interstisialsUnitId = string.Empty;
	private bool _isInterstitialLoaded = false;
	private int _interstitialsShown = 0;
	private List<GoogleMobileAdBanner> _banners = new List<GoogleMobileAdBanner>();

	public bool IsInited
	{
		get { return _isInited; }
	}

	public bool IsInterstitialLoaded
	{
		get { return _isInterstitialLoaded; }
	}

	/// <summary>How many interstitials the player has been shown.</summary>
	public int InterstitialsShown
	{
		get { return _interstitialsShown; }
	}

	public List<GoogleMobileAdBanner> banners
	{
		get { return _banners; }
	}

	public void Init(string adUnitId)
	{
		_isInited = true;
		_adUnitId = adUnitId ?? string.Empty;
		Console.Error.WriteLine("[ad] AdMob set up");
	}

	public void SetInterstisialsUnitID(string unitId)
	{
		_interstisialsUnitId = unitId ?? string.Empty;
	}

	public void LoadInterstitialAd()
	{
		if (!_isInited)
		{
			Console.Error.WriteLine("[ad] LoadInterstitialAd: AdMob is not set up (Init)");
			dispatch(ON_INTERSTITIAL_AD_FAILED_LOADING);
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
		_interstitialsShown++;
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
		GoogleMobileAdBanner banner = new GoogleMobileAdBanner(_banners.Count + 1, anchor, size);
		_banners.Add(banner);
		banner.Show();
		return banner;
	}
}
