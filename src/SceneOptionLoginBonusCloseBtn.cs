/*
 * Close button for the login-bonus popup. Clicks are ignored until 3.8 seconds after Start; after
 * that, a click unpauses scene buttons, clears the pause flag and has SceneManager close the
 * popup.
 */
using UnityEngine;

public class SceneOptionLoginBonusCloseBtn : MonoBehaviour {
	public GameObject m_closeObject;
	private SceneManager m_SceneManager;
	private bool waitFlg = false;

	void Start () {
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
		Invoke ("WaitOK", 3.8f);
	}

	void OnClick(){
		if (!waitFlg) {
			return;
		}
		m_SceneManager.UIButtonPauseCtrl (false);
		GlobalDataManager.Instance.g_isPauseFlg = false;
		m_SceneManager.ClosePopup (m_closeObject);
	}

	void WaitOK(){
		waitFlg = true;
	}
}
