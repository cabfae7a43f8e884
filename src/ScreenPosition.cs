using UnityEngine;

/// <summary>
/// The screen anchors ScreenPlacementExtension can place an object on.
/// </summary>
public enum ScreenPosition {
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}
