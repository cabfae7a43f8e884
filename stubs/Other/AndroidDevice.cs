// Stand-in for the Android device's Java side: the game's AlarmReceiver class and java.util.Locale, answering from the locale setting.
using System;
using UnityEngine;

namespace AndroidDevice
{
	public static class Device
	{
		// The device locale: a setting (GAME_LOCALE, e.g. ko_KR), en_US unless set.
		public static string locale { get { return Environment.GetEnvironmentVariable("GAME_LOCALE") ?? "en_US"; } }

		// As the Java side does, a message to a script arrives on a later frame.
		public static void UnitySendMessage(string objectName, string method, string arg)
		{
			Engine.Post(objectName, method, arg);
		}
	}

	public static class AlarmReceiver
	{
		public static void getCountryCode()
		{
			string l = Device.locale;
			Device.UnitySendMessage("AndroidManager", "setCountryCode", l.Contains("_") ? l.Substring(l.IndexOf('_') + 1) : l.ToUpper());
		}
		public static void getLanguageCode() { Device.UnitySendMessage("AndroidManager", "getLanguageCodeLocal", Device.locale); }
		public static void startAlarm(string ticker, string title, string message, int seconds)
		{
			Console.WriteLine("[alarm] in " + seconds + " s: " + title + " / " + message.Replace("\n", " "));
		}
		public static void resetAlarm(int id) { Console.WriteLine("[alarm] cleared"); }
	}

	public class Locale
	{
		readonly string code;
		Locale(string code) { this.code = code; }
		public static Locale getDefault() { return new Locale(Device.locale); }
		public string getDisplayLanguage() { return System.Globalization.CultureInfo.GetCultureInfo(code.Split('_')[0]).EnglishName; }
	}
}
