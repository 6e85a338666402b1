/*
 * Closes the battle result screen on click and returns to the world map. Clicks work only after a
 * 1.5-second delay and only if the battle was won; the touch label appears once the delay ends.
 */
using UnityEngine;

public class BattleFinish : MonoBehaviour {
	public GameObject m_CloseObject;

	private SceneManager m_SceneManager;
	public GameObject m_TouchLabel;

	private bool m_CloseWaitFlg = true;
	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();

		m_TouchLabel.SetActive(false);

		Invoke("setCloseWaitFlg", 1.5f);
	}

	void setCloseWaitFlg() {
		m_CloseWaitFlg = false;
		m_TouchLabel.SetActive(true);
	}
		
	void OnClick() {
		if( m_CloseWaitFlg) { return; }
		// After a lost battle the click is ignored here; for a win, sound stops before the scene
		// switch.
		if( MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg == false) { return; }
		
		MonoSingleton<SoundManager>.Instance.StopSE();
		MonoSingleton<SoundManager>.Instance.StopBGM();
		m_SceneManager.transBattleEndtoWorldMap();
		Destroy( m_CloseObject );
	}
}
