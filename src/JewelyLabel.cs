using UnityEngine;

public class JewelyLabel : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Rewritten every frame, so gem count changes show up without any notification.
		this.GetComponent<UILabel>().text = GlobalDataManager.gSaveGameData.JewelyNow.ToString();
	}
}
