using UnityEngine;

/// <summary>
/// First scene script: it goes straight to the "title1" scene on start.
/// </summary>
public class SceneMain : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Application.LoadLevel("title1");
	}
}
