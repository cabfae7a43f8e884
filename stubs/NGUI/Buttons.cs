// Stand-in for NGUI's button scripts (UIButtonMessage, UIButtonScale): a tap sends the button's message; the scale effect is only a switch.
using UnityEngine;

/// <summary>On a tap, sends functionName to target (or to this object) with the button's GameObject as argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>What the host calls when the player taps the button (a press and a release).
	/// Returns false when the button could not take the tap (switched off, hidden or without a message).</summary>
	public bool Tap()
	{
		if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(functionName)) return false;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

/// <summary>The press/hover scale effect of a button; nothing is animated here, only its enabled flag is kept.</summary>
public class UIButtonScale : MonoBehaviour
{
}
