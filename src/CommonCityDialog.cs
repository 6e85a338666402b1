/*
 * Confirmation dialog for moving to a city. It hides itself on Start and is filled in by
 * setChapterName and setDispCityName. It accepts button presses only after a 0.5-second delay. Yes
 * stores the chapter as both current chapter and current stage, then fades to TransInfo. No hides
 * the dialog and unpauses.
 */
using UnityEngine;

public class CommonCityDialog : MonoBehaviour {
	public UILabel m_TitleLabel;
	public UILabel m_InfoLabel;
	private string m_ChapterName;

	private SceneManager m_SceneManager;
	private Vector3 m_initPos;
	/// <summary>
	/// Gates both buttons. toActive sets it through Invoke, and any accepted press clears it, so a
	/// double click is handled once.
	/// </summary>
	private bool m_isActive = false;
	private float m_interval = 0.5f;


	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
		m_initPos = transform.position;
		gameObject.SetActive (false);

		gameObject.SetLayerRecursively(LayerMask.NameToLayer ("TopDialog"));
	}

	void toActive(){
		m_isActive = true;
	}

	public void NoBtnOnClick(){
		if (!m_isActive) {
			return;
		}
		m_isActive = false;
		gameObject.SetActive (false);
		m_SceneManager.UIButtonPauseCtrl (false);
		GlobalDataManager.Instance.g_isPauseFlg = false;
	}
	public void CityEnterBtnClick(){
		if (!m_isActive) {
			return;
		}
		m_isActive = false;
		Time.timeScale = 1;
		GlobalDataManager.gSaveGameData.CurrentChapterName = m_ChapterName;

        GlobalDataManager.gSaveGameData.CurrentStageName = m_ChapterName;

		GlobalDataManager.Instance.g_isPauseFlg = false;
		FadeManager.Instance.LoadLevel ("TransInfo", 0.5f);
	}

	public void setChapterName(string ChapterName){
		m_ChapterName = ChapterName;
	}
	public void setDispCityName(string DispCityName){
		string DispName = "【" + DispCityName + "】に移動しますか？";
		m_InfoLabel.text = DispName;
		gameObject.SetLayerRecursively(LayerMask.NameToLayer ("TopDialog"));
		Invoke ("toActive", m_interval);
	}
}
