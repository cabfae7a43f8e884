using UnityEngine;

/// <summary>
/// A rectangle given by its left/bottom corner, width and height. The edges are fields so the
/// top and bottom can be moved on their own; height follows them.
/// </summary>
public class LBRect {
	public float left;
	public float bottom;
	public float right;
	public float top;
	
	public LBRect(float left, float bottom, float width, float height) {
		this.left = left;
		this.bottom = bottom;
		this.right = left + width;
		this.top = bottom + height;
	}
	
	public float height {
		get { return top - bottom; }
	}
}
