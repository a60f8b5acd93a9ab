// Stand-in for the UI kit's TweenAlpha (not the real kit): a linear fade of the widget, or else the panel, on its object.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	public float delay = 0f;

	float mElapsed;

	/// <summary>The faded alpha: the widget's on this object, else the panel's.</summary>
	public float value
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

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin(go, duration, alpha, 0f);
	}

	/// <summary>Fades from the current alpha to alpha over duration after delay; both 0 sets it at once.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha, float delay)
	{
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if (tw == null) tw = go.AddComponent<TweenAlpha>();
		tw.from = tw.value;
		tw.to = alpha;
		tw.duration = duration;
		tw.delay = delay;
		tw.mElapsed = 0f;
		if (duration <= 0f && delay <= 0f)
		{
			tw.value = alpha;
			tw.enabled = false;
		}
		else tw.enabled = true;
		return tw;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		if (mElapsed < delay) return;
		float f = duration > 0f ? Mathf.Clamp01((mElapsed - delay) / duration) : 1f;
		value = from + (to - from) * f;
		if (f >= 1f) enabled = false;
	}
}
