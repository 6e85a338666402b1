/*
 * Serves as one character entry in the power-up list. A click opens the character status popup,
 * except while the power-up navi step is NONE or TO_POWERUP; at step POWERUP_CHARA it first
 * advances the step to POWERUP_CHARASTATUS. Every frame, Update refreshes the level label from
 * dictSaveCharaStatus, showing Max once the level reaches pwLevelMax.
 */
using UnityEngine;

public class pwListItemChara : MonoBehaviour {
	public string m_KeyCharaName;
	UILabel m_LevelLabel;
	private PowerupNaviBase	m_UIRootPowerUp;

	// Use this for initialization
	void Start () {
		m_LevelLabel = transform.FindChild("LevelLabel").GetComponent<UILabel>();
		m_UIRootPowerUp = GameObject.Find("UIRootPowerUp").GetComponent<PowerupNaviBase>();
	}

	private void OnClick(){
		int powerupNo = PlayerPrefs.GetInt("PoweupNavi_No",(int)PowerupNaviManager.POWERNAVI_NUM.NONE);
		if( powerupNo == (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP_CHARA ) {
			PlayerPrefs.SetInt("PoweupNavi_No", (int)PowerupNaviManager.POWERNAVI_NUM.POWERUP_CHARASTATUS);
		}
		else if( powerupNo == (int)PowerupNaviManager.POWERNAVI_NUM.NONE ||
				powerupNo == (int)PowerupNaviManager.POWERNAVI_NUM.TO_POWERUP ) {
			return;
		}

		m_UIRootPowerUp.CharaStatusNaviDisp(true);
		// The clicked entry is recorded as the selected status item before the popup is requested.
		MonoSingleton<GlobalDataManager>.Instance.g_SelectedStatusItem =gameObject; 
		MonoSingleton<SceneManager>.Instance.ShowPopupSceneSecond("SceneCharaStatus");
	}

	void Update(){
		// A character without a saved status entry keeps its current label text.
		if( GlobalDataManager.dictSaveCharaStatus.ContainsKey(m_KeyCharaName)){
			dispLevel(GlobalDataManager.dictSaveCharaStatus[m_KeyCharaName].Level);
		}
	}

	void dispLevel(int level){
		string levelNumber;
		int levelMax = GlobalDataManager.gSaveGameData.pwLevelMax;
		// Reaching the cap counts as max: with pwLevelMax 50, level 50 shows "Lv.Max" and level 49
		// shows "Lv.49".
		if( levelMax <= level ) {
			levelNumber = "Max";
		}else{
			levelNumber = level.ToString();
		}
		m_LevelLabel.text = "Lv."+levelNumber;
	}
}
