// Stand-in for Android Native (Stan's Assets): a native message box is an object that records its title.
using UnityEngine;

public class AndroidMessage : MonoBehaviour
{
	public string title { get; private set; }

	public static AndroidMessage Create(string title, string message)
	{
		var box = new GameObject("AndroidMessage").AddComponent<AndroidMessage>();
		box.title = title;
		Debug.Log("[AndroidMessage] " + title + ": " + message);
		return box;
	}
}
