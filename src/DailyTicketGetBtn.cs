/*
 * Grants one normal gacha ticket per button instance and syncs it to the server. It then clears
 * the daily-ticket and pause flags, re-enables UI buttons and hides the common gifts dialog. Half
 * a second later it may open the login bonus scene.
 */
using UnityEngine;

public class DailyTicketGetBtn : MonoBehaviour {
	private GameObject m_CommonGiftsDialog;
	private bool m_clickFlg;
	private SceneManager m_SceneManager;

	// Use this for initialization
	void Start () {
		// The 0.5 s Invoke below runs on scaled time, so a paused timeScale of zero would keep it
		// from firing.
		Time.timeScale = 1.0f;
		m_CommonGiftsDialog = GameObject.Find ("CommonGiftsDialog");
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}

	void OnClick()
	{
		if (m_clickFlg)
		{
			return;
		}

		m_clickFlg = true;
		GlobalDataManager.gSaveGameData.Now_GachaTicketNomal ++;
		MonoSingleton<ServerManager>.Instance.sendBaseInfo ();
		MonoSingleton<GlobalDataManager> .Instance.isDailyTicketGet = false;

		MonoSingleton<GlobalDataManager> .Instance.g_isPauseFlg = false;
		MonoSingleton<GlobalDataManager> .Instance.g_isScenAddDialogDispFlg = false;

		m_SceneManager.UIButtonPauseCtrl(false);
		m_CommonGiftsDialog.SetActive (false);

		Invoke ("dispEveryDayLoginBonusDialog",0.5f);
	}

	private void dispEveryDayLoginBonusDialog(){
		// The counter persists in PlayerPrefs across sessions. The scene opens while the stored
		// value is 30 or less: stored 30 becomes 31 and shows, stored 31 shows nothing.
		int bonusCount = PlayerPrefs.GetInt ("EveryDayLoginBonusCount", 0);

		if(bonusCount <= 30){
			bonusCount ++;
			m_SceneManager.ShowBaseSceneAdd ("SceneOptionLoginBonus");
			PlayerPrefs.SetInt("EveryDayLoginBonusCount",bonusCount);
		}
	}
}
