// Stand-in for the Android native plugin's AdMob banner: remembers whether it is on screen and prints when that changes.
using System;
using UnityEngine;

public class GoogleMobileAdBanner
{
	private int _id;
	private TextAnchor _anchor;
	private GADBannerSize _size;
	private bool _isVisible = false;
	private int _timesShown = 0;

	public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size)
	{
		_id = id;
		_anchor = anchor;
		_size = size;
	}

	public int id
	{
		get { return _id; }
	}

	public TextAnchor anchor
	{
		get { return _anchor; }
	}

	public GADBannerSize size
	{
		get { return _size; }
	}

	public bool IsVisible
	{
		get { return _isVisible; }
	}

	/// <summary>How many times the banner came on screen.</summary>
	public int TimesShown
	{
		get { return _timesShown; }
	}

	public void Show()
	{
		if (_isVisible)
		{
			return;
		}
		_isVisible = true;
		_timesShown++;
		Console.WriteLine("[ad] banner " + _id + " shown (" + _size + ", " + _anchor + ")");
	}

	public void Hide()
	{
		if (!_isVisible)
		{
			return;
		}
		_isVisible = false;
		Console.WriteLine("[ad] banner " + _id + " hidden");
	}
}
