/*
 * Shows this panel only until it has once stayed up for m_DispTime seconds. A PlayerPrefs flag
 * keyed on the scene name and m_SubName hides it on every later load.
 */
using UnityEngine;

public class BattleInfoPanel : MonoBehaviour {

	string m_KeyName;
	public string m_SubName = "1";
	public float m_DispTime = 10f;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		m_KeyName = "BattleInfoPanelDisp_" + Application.loadedLevelName + "_" + m_SubName;
		int iFirstConnect = PlayerPrefs.GetInt (m_KeyName, 0);
		if (iFirstConnect > 0) {
			gameObject.SetActive (false);
		} else {
			gameObject.SetActive (true);
			Invoke ("InfoDisp", m_DispTime);
		}
	}

	/// <summary>
	/// Infos the disp.
	/// </summary>
	void InfoDisp(){
		// The flag is saved only when this timer fires, so leaving the scene earlier shows the
		// panel again next time.
		PlayerPrefs.SetInt (m_KeyName, 1);
		PlayerPrefs.Save ();
		this.gameObject.SetActive (false);
	}

}
