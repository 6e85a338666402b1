// Stand-in for unity-webview: the web view records the page it was asked to load and its visibility; nothing is fetched or shown.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	// not the plug-in's API: what the view was asked for
	public string url { get; private set; }
	public bool visible { get; private set; }

	public void Init() { }
	public void LoadURL(string url) { this.url = url; Debug.Log("[WebViewObject] LoadURL " + url); }
	public void SetVisibility(bool v) { visible = v; }
	public void SetMargins(int left, int top, int right, int bottom) { }
}
