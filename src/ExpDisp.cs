using UnityEngine;

/// <summary>
/// Label that mirrors total experience every frame.
/// </summary>
public class ExpDisp : MonoBehaviour {
	
	private UILabel m_TotalExp;

	// Use this for initialization
	void Start () {
		m_TotalExp = this.GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		m_TotalExp.text = GlobalDataManager.gSaveGameData.TotalExpNow.ToString();
	}
}
