// Stand-in for NGUI's layout and scrolling (UIGrid, UIScrollView, UIDragScrollView, SpringPanel, UISlider): grid placement, scroll callbacks, spring moves, slider value.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in cells, row by row (Horizontal) or column by column (Vertical).</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (Horizontal) or column (Vertical); 0 = no limit.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Order the children by name instead of by their order under the grid.</summary>
	public bool sorted = false;
	/// <summary>Set to lay the children out on the next Update.</summary>
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));

		for (int i = 0; i < list.Count; ++i)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int line = maxPerLine > 0 ? i / maxPerLine : 0;
			Vector3 pos = list[i].localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				pos.x = cellWidth * along;
				pos.y = 0f - cellHeight * line;
			}
			else
			{
				pos.x = cellWidth * line;
				pos.y = 0f - cellHeight * along;
			}
			list[i].localPosition = pos;
		}
	}
}

/// <summary>A scrollable area: tells its listeners when a drag starts and ends.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragStart();
	public delegate void OnDragFinished();

	public OnDragStart onDragStart;
	public OnDragFinished onDragFinished;
}

/// <summary>Marks a widget whose drags scroll the view it sits in; only its enabled flag matters here.</summary>
public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>Springs its object's localPosition to target over time, then snaps there and switches itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float t = 1f - (float)System.Math.Exp(-strength * Time.deltaTime);
		pos = Vector3.Lerp(pos, target, t);
		if (Vector3.Distance(pos, target) < 0.5f)
		{
			pos = target;
			enabled = false;
		}
		transform.localPosition = pos;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	/// <summary>The slider's position, 0..1.</summary>
	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
