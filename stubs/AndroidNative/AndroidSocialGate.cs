// Stand-in for the Android native plugin's share intent: what would be shared is printed, nothing is sent.
using System;
using UnityEngine;

public class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subject)
	{
		Console.WriteLine("[share] " + caption + ": " + message + (string.IsNullOrEmpty(subject) ? string.Empty : " (" + subject + ")"));
	}

	public static void StartShareIntent(string caption, string message, Texture2D texture, string subject)
	{
		string image = texture == null ? string.Empty : " [image " + texture.width + "x" + texture.height + "]";
		Console.WriteLine("[share] " + caption + ": " + message + image + (string.IsNullOrEmpty(subject) ? string.Empty : " (" + subject + ")"));
	}
}
