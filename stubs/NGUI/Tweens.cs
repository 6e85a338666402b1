// Stand-in for NGUI: tweens move a value from `from` to `to` over their duration (after their delay), then run onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>
	/// Only Once and PingPong exist in this stub; NGUI also has a Loop style.
	/// </summary>
	public enum Style { Once, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_Factor;
	float m_Direction = 1f;
	bool m_Started;
	float m_StartTime;

	void Update()
	{
		// NGUI's tweens run on real time, so they also move while the game is paused.
		float now = Time.unscaledTime;
		float delta = Time.unscaledDeltaTime;
		if (!m_Started) { m_Started = true; m_StartTime = now + delay; }
		if (now < m_StartTime) return;

		m_Factor += (duration > 0f ? delta / duration : 1f) * m_Direction;
		if (style == Style.PingPong && (m_Factor > 1f || m_Factor < 0f))
		{
			m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
			m_Direction = -m_Direction;
		}

		if (style == Style.Once && m_Factor >= 1f)
		{
			m_Factor = 1f;
			Sample(m_Factor);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else Sample(m_Factor);
	}

	/// <summary>
	/// Subclasses here Lerp straight from the factor, whereas NGUI first passes it through the
	/// tween's easing method and animation curve.
	/// </summary>
	protected abstract void Sample(float factor);

	public void PlayForward()
	{
		m_Direction = 1f;
		enabled = true;
	}

	/// <summary>Back to the start; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		m_Started = false;
		// The direction goes back to forward here; NGUI keeps the direction and starts a reversed
		// tween from its end.
		m_Direction = 1f;
		m_Factor = 0f;
		Sample(m_Factor);
	}

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.style = Style.Once;
		comp.duration = duration;
		comp.m_Started = false;
		comp.m_Factor = 0f;
		comp.m_Direction = 1f;
		comp.enabled = true;
		return comp;
	}

	protected void EndNow()
	{
		Sample(1f);
		enabled = false;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		var comp = Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f) comp.EndNow();
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var comp = Begin<TweenPosition>(go, duration);
		comp.from = go.transform.localPosition;
		comp.to = pos;
		if (duration <= 0f) comp.EndNow();
		return comp;
	}
}

/// <summary>Fades the widget or panel on the same object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	protected override void Sample(float f)
	{
		float a = Mathf.Lerp(from, to, f);
		var w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		var p = GetComponent<UIPanel>();
		if (p != null) p.alpha = a;
	}
}
