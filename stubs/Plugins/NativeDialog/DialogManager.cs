// Stand-in for the native dialog plug-in: a dialog records its title and text and waits until the host or a test presses a button.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	class Dialog { public string title, text; public Action<bool> callback; }

	static DialogManager s_Instance;
	readonly List<Dialog> m_Open = new List<Dialog>();

	public static DialogManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				var go = new GameObject("DialogManager");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<DialogManager>();
			}
			return s_Instance;
		}
	}

	// not the plug-in's API: the dialog on top, if any
	public bool isOpen { get { return m_Open.Count > 0; } }
	public string title { get { return isOpen ? m_Open[m_Open.Count - 1].title : null; } }
	public string text { get { return isOpen ? m_Open[m_Open.Count - 1].text : null; } }

	/// <summary>Not the plug-in's API: presses a button of the dialog on top (true: yes or close, false: no).</summary>
	public void Press(bool result)
	{
		var d = m_Open[m_Open.Count - 1];
		m_Open.RemoveAt(m_Open.Count - 1);
		if (d.callback != null) d.callback(result);
	}

	public void SetLabel(string decide, string cancel, string close) { }
	public void ShowSubmitDialog(string message, Action<bool> callback) { Open(null, message, callback); }
	public void ShowSubmitDialog(string title, string message, Action<bool> callback) { Open(title, message, callback); }
	public void ShowSelectDialog(string title, string message, Action<bool> callback) { Open(title, message, callback); }

	void Open(string title, string text, Action<bool> callback)
	{
		m_Open.Add(new Dialog { title = title, text = text, callback = callback });
		Debug.Log("[DialogManager] " + title + ": " + text);
	}
}
