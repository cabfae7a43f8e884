// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor): move a value over game time, then report to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn }

	public Method method = Method.Linear;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	bool mFinished = false;

	protected void OnEnable()
	{
		// A tween that ran to its end plays again from the start when it is switched back on.
		if (mFinished) { mFactor = 0f; mFinished = false; }
	}

	protected void Update()
	{
		mFactor += duration > 0f ? Time.deltaTime / duration : 1f;
		// A hair under 1 counts as the end, so float steps do not cost an extra frame.
		bool done = mFactor >= 0.9999f;
		if (done) mFactor = 1f;

		Sample(method == Method.EaseIn ? mFactor * mFactor : mFactor);

		if (done)
		{
			// Switched off before the message goes out, so the receiver may start it again.
			mFinished = true;
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Applies the value at eased factor f (0 = from, 1 = to).</summary>
	protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

/// <summary>Fades the UIWidget on its object, or else its UIPanel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Sample(float f)
	{
		float value = from + (to - from) * f;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = value; return; }
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.alpha = value;
	}
}

/// <summary>A colour tween: the game gives it no colours to tint between, so it only runs its course.</summary>
public class TweenColor : UITweener
{
	protected override void Sample(float f) { }
}
