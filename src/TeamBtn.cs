using UnityEngine;

public class TeamBtn : MonoBehaviour {
	public UIButton ui;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void showFormationWindow() {
		// Pausing time also stops enemy spawning, since that spawner runs only while timeScale is
		// above 0.
		Time.timeScale = 0;
		Application.LoadLevelAdditive("SceneFormation");
		ui.enabled = false;	// Hide the button.
	}
}
