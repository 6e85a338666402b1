using UnityEngine;

public class NomalTcketDisp : MonoBehaviour {

	private UILabel m_NomalTicketLabel;
	
	// Use this for initialization
	void Start () {
		m_NomalTicketLabel = this.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame from the save, so the label always matches the normal gacha ticket
		// count.
		m_NomalTicketLabel.text = GlobalDataManager.gSaveGameData.Now_GachaTicketNomal.ToString();
	}
}
