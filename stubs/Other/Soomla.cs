// Stand-in for the Soomla store SDK's namespace, which the game imports but does not call: a logging helper only.
using System;

namespace Soomla
{
	public static class SoomlaUtils
	{
		public static void LogDebug(string tag, string message)
		{
			Console.Error.WriteLine("[soomla] " + tag + ": " + message);
		}
	}
}
