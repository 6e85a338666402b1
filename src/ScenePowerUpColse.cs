/*
 * Closes the power-up screen. Clicks are ignored while the power-up navi step is at or below
 * POWERUP10. Otherwise the world map navi step moves from POWERUPNAVI to OTHERADVISECLEAR, the
 * pause and dialog flags are cleared, the scene manager's pause control is called with false and
 * the power-up UI root is destroyed.
 */
using UnityEngine;

public class ScenePowerUpColse : MonoBehaviour {

	public GameObject m_UIRootPowerUp;
	SceneManager m_SceneManager;

	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	}

	private void OnClick(){

		// This keeps the screen open until the power-up tutorial has passed POWERUP10.
		if( PlayerPrefs.GetInt("PoweupNavi_No", (int)PowerupNaviManager.POWERNAVI_NUM.NONE) <= (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP10 ) return;

		if( PlayerPrefs.GetInt("WorldMapNavi_No", (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.NONE) == (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.POWERUPNAVI )
		{
			PlayerPrefs.SetInt("WorldMapNavi_No", (int)WorldMapNaviManager.WORLDMAPNAVI_NUM.OTHERADVISECLEAR);
		}
		MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg = false;
		MonoSingleton<GlobalDataManager>.Instance.g_isScenAddDialogDispFlg = false;
		m_SceneManager.UIButtonPauseCtrl(false);
		// Destroying the assigned root object removes the power-up UI.
		Destroy(m_UIRootPowerUp);
	}
}
