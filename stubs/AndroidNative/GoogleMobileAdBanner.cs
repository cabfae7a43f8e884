// Stand-in for the Android native plugin's AdMob banner: remembers whether it is on screen and prints when that changes.
using System;
using UnityEngine;

public class GoogleMobileAdBanner
{
	private int _id;
	private TextAnchor _anchor;
	private GADBannerSize _size;
	private bool _isVisible = false;

	public GoogleMobileAdBanner(int id, TextAnchor anchor, GADBannerSize size)
	{
		_id = id;
		_anchor = anchor;
		_size = size;
	}

	public void Show()
	{
		if (_isVisible)
		{
			return;
		}
		_isVisible = true;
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
