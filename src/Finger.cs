using UnityEngine;

/// <summary>
/// A touch on the screen, in pixels.
/// </summary>
public class Finger {
	public float x;
	public float y;
}
