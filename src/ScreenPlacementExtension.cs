/*
 * Extension methods move a GameObject or Transform to a point on screen, chosen by a
 * ScreenPosition and an optional pixel inset. The overloads only supply defaults, Camera.main when
 * no camera is passed and a zero inset otherwise. All of them forward to DoScreenPlacement, which
 * converts that screen point to world space at the target's current depth.
 */
using UnityEngine;
public static class ScreenPlacementExtension
{
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}


	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		target.transform.DoScreenPlacement(position, pixelsFromEdge, renderingCamera);
	}
	
	/// <summary>
	/// Keeps the target's depth and changes only where it appears on screen; a position not matched
	/// by any case leaves the point at zero, which moves the object to the world origin.
	/// </summary>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{		
		Vector3 theTarget = Vector3.zero;
		// Distance in front of the camera along z, the depth ScreenToWorldPoint needs; it matches
		// the target's true depth only when the camera faces along world z.
		float distance = -renderingCamera.transform.position.z + target.position.z;
		
		switch (position) {
		case ScreenPosition.UpperLeft:
			// Insets count inward from the nearest edges: x from the left or right edge, y down
			// from the top. For example, UpperRight on an 800x600 screen with inset (20,10) gives
			// screen point (780,590).
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.UpperMiddle:
			// Screen.width is an integer, so halving truncates; a width of 801 pixels gives a
			// middle x of 400.
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.UpperRight:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.Left:
			// In the middle row the y inset is subtracted, so a positive y moves the object below
			// the centre.
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.Middle:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.Right:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.LowerLeft:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(pixelsFromEdge.x, pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.LowerMiddle:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width/2 + pixelsFromEdge.x, pixelsFromEdge.y, distance));
			break;
		case ScreenPosition.LowerRight:
			theTarget = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, pixelsFromEdge.y, distance));
			break;
		}
		
		target.transform.position = theTarget;		
	}
}
