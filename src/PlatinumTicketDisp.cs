using UnityEngine;

public class PlatinumTicketDisp : MonoBehaviour {

	private UILabel m_PlatinumTicketLabel;
	
	// Use this for initialization
	void Start () {
		m_PlatinumTicketLabel = this.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame from the save, so the label always matches the platinum ticket
		// count.
		m_PlatinumTicketLabel.text = GlobalDataManager.gSaveGameData.Now_GachaTicketPlatinum.ToString();
	}
}
