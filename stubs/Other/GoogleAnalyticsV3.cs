// Stand-in for the Google Analytics v3 component: sessions and events are only noted on standard error.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	private bool _inSession = false;

	public void StartSession()
	{
		_inSession = true;
		Console.Error.WriteLine("[analytics] session started");
	}

	public void StopSession()
	{
		_inSession = false;
		Console.Error.WriteLine("[analytics] session stopped");
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
	{
		Console.Error.WriteLine("[analytics] event " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value + (_inSession ? string.Empty : " (no session)"));
	}
}
