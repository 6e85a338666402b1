/*
 * Closes a popup and hides any ad banners assigned to it when clicked. Start finds the
 * SceneManager through the object named "SceneManager". OnClick passes m_closeObject to
 * ClosePopup, then hides each banner component that is not null.
 */
using UnityEngine;

public class BannerSceneClose : MonoBehaviour {
	
	public GameObject m_closeObject = null;
	private SceneManager m_SceneManager;
	public NendUnityPlugin.AD.NendAdBanner m_NendAdBannerObject = null;
	public iMobileBanner m_iMobileBannerObject = null;

	
	void Start () {
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}
	
	//--------------------------------------------------------
	// クリックイベント
	//--------------------------------------------------------
	private void OnClick()
	{
		m_SceneManager.ClosePopup (m_closeObject);
		if (m_NendAdBannerObject != null) {
			m_NendAdBannerObject.Hide();
		}
		if (m_iMobileBannerObject != null){
			m_iMobileBannerObject.setiMobileBannerDisp(false);
		}
	}
}
