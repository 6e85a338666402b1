// Stand-in for NGUI: EventDelegate, a call kept in a list (a C# callback, or a method named on a script as the Inspector sets it) that runs when the list is executed.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	Callback m_Callback;

	public EventDelegate(Callback call) { m_Callback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public void Execute()
	{
		if (m_Callback != null) m_Callback();
		else if (target != null)
		{
			Engine.Invoke(target, methodName, null, false, out bool found);
			if (!found) Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		list.Clear();
		return Add(list, callback);
	}
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		var d = new EventDelegate(callback);
		list.Add(d);
		return d;
	}
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var d in list.ToArray()) d.Execute();
	}
}
