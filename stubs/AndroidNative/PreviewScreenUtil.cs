// Stand-in for the Android native plugin's preview helper: the screen rectangle an object covers, taking it as a unit square scaled by its transform.
using UnityEngine;

public class PreviewScreenUtil
{
	public static Rect getObjectBounds(GameObject obj)
	{
		Vector3 center = obj.transform.position;
		Vector3 scale = obj.transform.lossyScale;
		Vector3 min = new Vector3(center.x - scale.x / 2f, center.y - scale.y / 2f, center.z);
		Vector3 max = new Vector3(center.x + scale.x / 2f, center.y + scale.y / 2f, center.z);

		// In screen pixels through the main camera; in world units when the scene has no camera.
		Camera camera = Camera.main;
		if (camera != null)
		{
			min = camera.WorldToScreenPoint(min);
			max = camera.WorldToScreenPoint(max);
		}
		return new Rect(Mathf.Min(min.x, max.x), Mathf.Min(min.y, max.y), Mathf.Abs(max.x - min.x), Mathf.Abs(max.y - min.y));
	}
}
