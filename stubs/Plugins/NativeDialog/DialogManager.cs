// Stand-in for the native dialog plug-in: a dialog records its title and no button is ever pressed.
using System;
using UnityEngine;

public class DialogManager : MonoBehaviour
{
	static DialogManager s_Instance;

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

	// not the plug-in's API: the title of the last dialog opened, if any
	public string title { get; private set; }

	public void SetLabel(string decide, string cancel, string close) { }
	public void ShowSubmitDialog(string message, Action<bool> callback) { Open(null, message); }
	public void ShowSubmitDialog(string title, string message, Action<bool> callback) { Open(title, message); }
	public void ShowSelectDialog(string title, string message, Action<bool> callback) { Open(title, message); }

	void Open(string title, string text)
	{
		this.title = title;
		Debug.Log("[DialogManager] " + title + ": " + text);
	}
}
