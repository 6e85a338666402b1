// Stand-in for iTween: each tween is a component on its target that takes the value to its end over the given time and sends the named messages.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only two of iTween's many ease types exist here.
	/// </summary>
	public enum EaseType { easeOutExpo, linear }

	string m_Kind;
	Hashtable m_Args;
	float m_Time, m_Delay, m_Elapsed;
	EaseType m_Ease = EaseType.easeOutExpo;
	bool m_Local, m_PingPong, m_Started;
	object m_From, m_To;
	Vector3 m_ShakeStart, m_ShakeAmount;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		// An odd trailing argument is dropped here; iTween logs an error and returns null instead.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { Launch(target, "move", Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, "color", args); }
	public static void ColorFrom(GameObject target, Color color, float time) { Launch(target, "colorfrom", Hash("color", color, "time", time)); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	/// <summary>A new tween replaces the running one of its kind on that object; value tweens run side by side.</summary>
	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (kind != "value")
			foreach (var old in target.GetComponents<iTween>()) if (old.m_Kind == kind) { old.enabled = false; Destroy(old); }
		var tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Args = new Hashtable(args);
		tween.m_Time = args.ContainsKey("time") ? Number(args["time"]) : 1f;
		tween.m_Delay = args.ContainsKey("delay") ? Number(args["delay"]) : 0f;
		if (args["easetype"] is EaseType ease) tween.m_Ease = ease;
		tween.m_Local = args["islocal"] is bool local && local;
		// Only a looptype string is read; iTween also accepts a LoopType value, and a plain loop
		// is not played in this stub.
		tween.m_PingPong = "pingpong".Equals(args["looptype"] as string, StringComparison.OrdinalIgnoreCase);
	}

	// iTween reads every number (int, double) as a float
	static float Number(object o) { return Convert.ToSingle(o); }
	static object Value(object o) { return o is Vector3 || o is Color ? o : (object)Number(o); }

	Renderer Paint { get { return GetComponent<Renderer>(); } }

	/// <summary>Takes the start and end values when the tween begins, after its delay.</summary>
	void Begin()
	{
		m_Started = true;
		switch (m_Kind)
		{
			case "move": m_From = m_Local ? transform.localPosition : transform.position; m_To = Axes((Vector3)m_From, "position"); break;
			case "scale": m_From = transform.localScale; m_To = Axes((Vector3)m_From, "scale"); break;
			case "color":
			case "colorfrom":
				// Only this object's own Renderer is coloured; iTween's colour tweens also take
				// children by default.
				Color now = Paint != null ? Paint.material.color : Color.white;
				Color other = m_Args["color"] is Color c ? c : now;
				if (m_Args.ContainsKey("r")) other.r = Number(m_Args["r"]);
				if (m_Args.ContainsKey("g")) other.g = Number(m_Args["g"]);
				if (m_Args.ContainsKey("b")) other.b = Number(m_Args["b"]);
				if (m_Args.ContainsKey("a")) other.a = Number(m_Args["a"]);
				m_From = m_Kind == "color" ? now : other;
				m_To = m_Kind == "color" ? other : now;
				break;
			case "value": m_From = Value(m_Args["from"]); m_To = Value(m_Args["to"]); break;
			case "shake":
				m_ShakeStart = m_Local ? transform.localPosition : transform.position;
				m_ShakeAmount = m_Args["amount"] is Vector3 a ? a : Axes(Vector3.zero, "amount");
				break;
		}
	}

	Vector3 Axes(Vector3 v, string whole)
	{
		if (m_Args[whole] is Vector3 w) return w;
		if (m_Args.ContainsKey("x")) v.x = Number(m_Args["x"]);
		if (m_Args.ContainsKey("y")) v.y = Number(m_Args["y"]);
		if (m_Args.ContainsKey("z")) v.z = Number(m_Args["z"]);
		return v;
	}

	void Update()
	{
		m_Elapsed += Time.deltaTime;
		if (m_Elapsed < m_Delay) return;
		if (!m_Started) Begin();
		float t = m_Time <= 0f ? 1f : Mathf.Clamp01((m_Elapsed - m_Delay) / m_Time);
		Apply(t >= 1f ? 1f : m_Ease == EaseType.linear || m_Kind == "shake" ? t : 1f - Mathf.Pow(2f, -10f * t), t >= 1f);
		if (t < 1f) return;
		if (m_PingPong) { object f = m_From; m_From = m_To; m_To = f; m_Elapsed = m_Delay; return; }
		// The message goes only to this object with no argument; iTween's oncompletetarget and
		// oncompleteparams are ignored here.
		if (m_Args["oncomplete"] is string done) gameObject.SendMessage(done, SendMessageOptions.DontRequireReceiver);
		Destroy(this);
	}

	void Apply(float k, bool end)
	{
		if (m_Kind == "shake")
		{
			Vector3 p = end ? m_ShakeStart : m_ShakeStart + Vector3.Scale(m_ShakeAmount, new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f))) * (1f - k);
			if (m_Local) transform.localPosition = p; else transform.position = p;
			return;
		}
		object v = end ? m_To : Lerp(m_From, m_To, k);
		switch (m_Kind)
		{
			case "move": if (m_Local) transform.localPosition = (Vector3)v; else transform.position = (Vector3)v; break;
			case "scale": transform.localScale = (Vector3)v; break;
			case "value": if (m_Args["onupdate"] is string update) gameObject.SendMessage(update, v, SendMessageOptions.DontRequireReceiver); break;
			default: if (Paint != null) Paint.material.color = (Color)v; break;
		}
	}

	static object Lerp(object a, object b, float k)
	{
		if (a is Vector3 va) return va + ((Vector3)b - va) * k;
		if (a is Color ca) return Color.Lerp(ca, (Color)b, k);
		float fa = (float)a;
		return fa + ((float)b - fa) * k;
	}
}
