// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor): move a value over game time, then report to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	float mDirection = 1f;
	float mWait = 0f;
	bool mWaiting = false;
	bool mFinished = false;

	/// <summary>How far the tween has run, 0 (from) .. 1 (to).</summary>
	public float tweenFactor { get { return mFactor; } }

	protected void OnEnable()
	{
		// A tween that ran to its end plays again from the start when it is switched back on.
		if (mFinished) Restart();
		// The delay is read on the first Update, after the caller has set it.
		mWaiting = true;
	}

	protected void Update()
	{
		float dt = Time.deltaTime;
		if (mWaiting)
		{
			mWaiting = false;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= dt;
			if (mWait > 0f) return;
			dt = -mWait;
			mWait = 0f;
		}

		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
		bool done = false;

		if (style == Style.Once)
		{
			// A hair under 1 counts as the end, so float steps do not cost an extra frame.
			if (mFactor >= 0.9999f) { mFactor = 1f; done = true; }
		}
		else if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else
		{
			if (mFactor > 1f) { mFactor = Mathf.Clamp01(2f - mFactor); mDirection = -1f; }
			else if (mFactor < 0f) { mFactor = Mathf.Clamp01(-mFactor); mDirection = 1f; }
		}

		Sample(Ease(mFactor));

		if (done)
		{
			// Switched off before the message goes out, so the receiver may start it again.
			mFinished = true;
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void Restart()
	{
		mFactor = 0f;
		mDirection = 1f;
		mFinished = false;
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return f * f;
			case Method.EaseOut: return 1f - (1f - f) * (1f - f);
			case Method.EaseInOut: return f * f * (3f - 2f * f);
		}
		return f;
	}

	/// <summary>Applies the value at eased factor f (0 = from, 1 = to).</summary>
	protected abstract void Sample(float f);

	/// <summary>The component of type T on go (added if missing), set to run from the start over duration.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tw = go.GetComponent<T>();
		if (tw == null) tw = go.AddComponent<T>();
		tw.Restart();
		tw.duration = duration;
		tw.mWaiting = true;
		tw.enabled = true;
		return tw;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tw = Begin<TweenPosition>(go, duration);
		tw.from = go.transform.localPosition;
		tw.to = pos;
		return tw;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tw = Begin<TweenScale>(go, duration);
		tw.from = go.transform.localScale;
		tw.to = scale;
		return tw;
	}
}

/// <summary>Fades the UIWidget on its object, or else its UIPanel.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) { w.alpha = value; return; }
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void Sample(float f) { value = from + (to - from) * f; }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = Begin<TweenAlpha>(go, duration);
		tw.from = tw.value;
		tw.to = alpha;
		return tw;
	}
}

/// <summary>Tints the UIWidget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, f);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tw = Begin<TweenColor>(go, duration);
		UIWidget w = go.GetComponent<UIWidget>();
		tw.from = w != null ? w.color : Color.white;
		tw.to = color;
		return tw;
	}
}
