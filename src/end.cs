using UnityEngine;

public class end : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void gameEnd()
    {
        // Application.Quit is ignored when running inside the Unity editor.
        Application.Quit();
    }
}
