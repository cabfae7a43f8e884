// Stand-in for the Android native plugin's pop-ups (AndroidDialog, AndroidMessage): printed, they wait for the player's answer, which the host gives with Answer.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

public enum AndroidDialogResult
{
	YES,
	NO
}

public abstract class AndroidPopUpBase : EventDispatcher
{
	public const string COMPLETE = "complete";

	public string title = string.Empty;
	public string message = string.Empty;

	// Pop-ups on screen, the newest last.
	private static List<AndroidPopUpBase> _open = new List<AndroidPopUpBase>();

	/// <summary>The pop-up on top of the screen, or null when none is open.</summary>
	public static AndroidPopUpBase open
	{
		get
		{
			_open.RemoveAll(p => p == null);
			return _open.Count == 0 ? null : _open[_open.Count - 1];
		}
	}

	/// <summary>The player's answer: yes or no for a dialog, any answer closes a message.</summary>
	public void Answer(bool yes)
	{
		_open.Remove(this);
		OnAnswer(yes);
		Destroy(gameObject);
	}

	protected abstract void OnAnswer(bool yes);

	protected static T Make<T>(string title, string message) where T : AndroidPopUpBase
	{
		GameObject go = new GameObject(typeof(T).Name);
		DontDestroyOnLoad(go);
		T popUp = go.AddComponent<T>();
		popUp.title = title ?? string.Empty;
		popUp.message = message ?? string.Empty;
		_open.Add(popUp);
		return popUp;
	}

	protected static void Print(string kind, string title, string message, string buttons)
	{
		Console.WriteLine("[" + kind + "] " + title);
		foreach (string line in (message ?? string.Empty).Split('\n'))
		{
			Console.WriteLine("  " + line);
		}
		Console.WriteLine("  " + buttons);
	}
}

public class AndroidDialog : AndroidPopUpBase
{
	public string yes = "Yes";
	public string no = "No";

	public Action<AndroidDialogResult> OnComplete = delegate { };

	public static AndroidDialog Create(string title, string message)
	{
		return Create(title, message, "Yes", "No");
	}

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		AndroidDialog dialog = Make<AndroidDialog>(title, message);
		dialog.yes = yes ?? "Yes";
		dialog.no = no ?? "No";
		Print("dialog", dialog.title, dialog.message, "[yes: " + dialog.yes + "] [no: " + dialog.no + "]");
		return dialog;
	}

	protected override void OnAnswer(bool answer)
	{
		AndroidDialogResult result = answer ? AndroidDialogResult.YES : AndroidDialogResult.NO;
		Console.WriteLine("[dialog] " + (answer ? yes : no));
		OnComplete(result);
		dispatch(COMPLETE, result);
	}
}

public class AndroidMessage : AndroidPopUpBase
{
	public static AndroidMessage Create(string title, string message)
	{
		AndroidMessage popUp = Make<AndroidMessage>(title, message);
		Print("message", popUp.title, popUp.message, "[Ok]");
		return popUp;
	}

	protected override void OnAnswer(bool answer)
	{
		Console.WriteLine("[message] Ok");
	}
}
