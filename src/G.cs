using UnityEngine;

/// <summary>
/// Various constants used around the code.
/// </summary>
public class G {
	/// <summary>Width and height of the game area in Unity units.</summary>
	public static float width = 480, height = 800;
	/// <summary>
	/// Last grid row holding a bubble in the loaded map, never below 10; only Levels.Load sets it.
	/// </summary>
	public static int lastLine;
	/// <summary>The radius of the bubbles.</summary>
	public static float radius = 33.25f;
	
	/// <summary>Number of rows of bubbles (including the first empty ones).</summary>
	public static int rows = 48;
	/// <summary>Number of columns of bubbles.</summary>
	public static int cols = 11;
	/// <summary>
	/// Map blocks hold 42 lines: two header lines, then 40 grid rows, so grid rows 40 to 47 stay
	/// zero.
	/// </summary>
	public static int rowsInData = 42;
	public static int colsInData = 11;
	/// <summary>Minimum angle when shooting.</summary>
	public static float shootingMinAngle = 15;
	/// <summary>Maximum angle when shooting.</summary>
	public static float shootingMaxAngle = 165;
	
	/// <summary>Speed at which the ball moves (Unity units per second).</summary>
	public static float bubbleSpeed = 25.1f;
}
