/*
 * On click, increments the saved everyday login-bonus count and opens the SceneOptionLoginBonus
 * scene through SceneManager.
 */
using UnityEngine;

public class test : MonoBehaviour {
	private SceneManager m_SceneManager;

	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}
	
	void OnClick () {
		Invoke ("dispEveryDayLoginBonusDialog", 0);
	}

	void dispEveryDayLoginBonusDialog(){
		int BonusCount = PlayerPrefs.GetInt ("EveryDayLoginBonusCount", 0);
		// The count stops rising once it exceeds 30: 30 becomes 31, and a stored 31 is written
		// back unchanged.
		if (BonusCount <= 30) {
			BonusCount++;
		}
		PlayerPrefs.SetInt ("EveryDayLoginBonusCount", BonusCount);
		m_SceneManager.ShowBaseSceneAdd ("SceneOptionLoginBonus");
	}
}
