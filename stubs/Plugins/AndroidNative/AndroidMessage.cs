// Stand-in for Android Native (Stan's Assets): a native message box is an object that records its title and text.
using UnityEngine;

public class AndroidMessage : MonoBehaviour
{
	public string title { get; private set; }
	public string message { get; private set; }

	public static AndroidMessage Create(string title, string message)
	{
		var box = new GameObject("AndroidMessage").AddComponent<AndroidMessage>();
		box.title = title;
		box.message = message;
		Debug.Log("[AndroidMessage] " + title + ": " + message);
		return box;
	}
}
