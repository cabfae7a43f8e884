// Stand-in for NGUI's layout and scrolling (UIGrid, UIScrollView, UIDragScrollView, SpringPanel, UISlider): grid placement, drags and their callbacks, spring moves, slider value.
using UnityEngine;

/// <summary>Lays its active children out in a column (the game's grids are all Vertical), cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Vertical }

	public Arrangement arrangement = Arrangement.Vertical;
	public float cellHeight = 200f;
	/// <summary>Set to lay the children out on the next Update.</summary>
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0f, 0f - cellHeight * i++, child.localPosition.z);
	}
}

/// <summary>A scrollable area: a finger's drag moves it up and down, and its listeners hear when a drag starts and ends.</summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragStart();
	public delegate void OnDragFinished();

	public OnDragStart onDragStart;
	public OnDragFinished onDragFinished;

	/// <summary>A finger on the view moves it dy UI units up (negative: down); a spring under way stops.</summary>
	public void Drag(float dy)
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null) spring.enabled = false;
		if (onDragStart != null) onDragStart();
		transform.localPosition += new Vector3(0f, dy, 0f);
	}

	/// <summary>The finger lifts.</summary>
	public void Release()
	{
		if (onDragFinished != null) onDragFinished();
	}
}

/// <summary>Marks a widget whose drags scroll the view it sits in; only its enabled flag matters here.</summary>
public class UIDragScrollView : MonoBehaviour
{
}

/// <summary>Springs its object's localPosition to target over time, then snaps there and switches itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	const float strength = 10f;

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
