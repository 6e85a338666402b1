using UnityEngine;

public class JewelyDisp : MonoBehaviour {
	private UILabel m_Jewely;

	// Use this for initialization
	void Start () {
		m_Jewely = this.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Re-reads the save value every frame, so any change to JewelyNow shows up with no event
		// wiring.
		m_Jewely.text = GlobalDataManager.gSaveGameData.JewelyNow.ToString();
	}
}
