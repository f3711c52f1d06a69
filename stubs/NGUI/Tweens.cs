// Replacement for the NGUI 2.x UI kit: tweens of position, scale and alpha that run in game time.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public delegate void OnFinished(UITweener tween);
	public OnFinished onFinished;
	public Method method;
	public float duration = 1;
	float factor;

	/// <summary>Adds or reuses the tween of that kind on the object and starts it again.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T t = go.GetComponent<T>() ?? go.AddComponent<T>();
		t.duration = duration;
		t.method = Method.Linear;
		t.onFinished = null;
		t.factor = 0;
		t.enabled = true;
		t.From();
		return t;
	}

	protected abstract void From();
	protected abstract void Sample(float f);

	void Update()
	{
		// Time.deltaTime makes these tweens stop when time is scaled to zero. NGUI tweens by
		// default ignore the time scale and keep running.
		factor = duration > 0 ? factor + Time.deltaTime / duration : 1;
		if (factor < 1) { Sample(Ease(factor)); return; }
		Sample(1);
		enabled = false;
		if (onFinished != null) onFinished(this);
	}

	float Ease(float f)
	{
		switch (method)
		{
			case Method.EaseIn: return f * f;
			case Method.EaseOut: return 1 - (1 - f) * (1 - f);
			case Method.EaseInOut: return f < 0.5f ? 2 * f * f : 1 - 2 * (1 - f) * (1 - f);
			case Method.BounceIn: return 1 - Bounce(1 - f);
			case Method.BounceOut: return Bounce(f);
			default: return f;
		}
	}

	static float Bounce(float f)
	{
		if (f < 1 / 2.75f) return 7.5625f * f * f;
		if (f < 2 / 2.75f) { f -= 1.5f / 2.75f; return 7.5625f * f * f + 0.75f; }
		if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return 7.5625f * f * f + 0.9375f; }
		f -= 2.625f / 2.75f;
		return 7.5625f * f * f + 0.984375f;
	}
}

/// <summary>Moves a vector of the transform: its position or its scale.</summary>
public abstract class TweenVector : UITweener
{
	protected Vector3 from, to;
	protected abstract Vector3 value { get; set; }
	protected override void From() { from = value; }
	protected override void Sample(float f) { value = from + (to - from) * f; }
}

public class TweenPosition : TweenVector
{
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition t = Begin<TweenPosition>(go, duration);
		t.to = pos;
		return t;
	}
	protected override Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
}

public class TweenScale : TweenVector
{
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale t = Begin<TweenScale>(go, duration);
		t.to = scale;
		return t;
	}
	protected override Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
}

/// <summary>Fades the widget on the object, or else the panel on it.</summary>
public class TweenAlpha : UITweener
{
	float from, to;
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha t = Begin<TweenAlpha>(go, duration);
		t.to = alpha;
		return t;
	}
	float value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : GetComponent<UIPanel>().alpha; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; else GetComponent<UIPanel>().alpha = value; }
	}
	protected override void From() { from = value; }
	protected override void Sample(float f) { value = from + (to - from) * f; }
}
