/*
 * Closes the stage-select popup, unpausing scene buttons and clearing the global pause and
 * added-dialog flags, but only after the world-map navigation step passes 9.
 */
using UnityEngine;

public class CloseStageSelectPopup : MonoBehaviour {
	public GameObject CloseObject;
	private SceneManager sm;

	// Use this for initialization
	void Start () {
		sm = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}
	
	void OnClick () {
		// Clicks are ignored while WorldMapNavi_No is 9 or less, including the default 0.
		if (PlayerPrefs.GetInt ("WorldMapNavi_No", 0) <= 9) {
			return;
		}
		sm.UIButtonPauseCtrl (false);
		GameObject.Destroy (CloseObject);
		GlobalDataManager.Instance.g_isPauseFlg = false;
		GlobalDataManager.Instance.g_isScenAddDialogDispFlg = false;
	}
}
