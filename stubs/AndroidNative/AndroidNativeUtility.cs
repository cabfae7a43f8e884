// Stand-in for the Android native plugin's utility calls: the store's rating page is printed, never opened.
using System;

public class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url)
	{
		Console.WriteLine("[rating page] " + url);
	}
}
