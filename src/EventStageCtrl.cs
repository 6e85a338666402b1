/*
 * Opens the event stage select popup on click. If the device reports no network, it only shows an
 * error dialog. Otherwise it disables UI buttons through the scene manager, sets the global pause
 * flag and adds the SceneEventStageSelect scene.
 */
using UnityEngine;
using System;

public class EventStageCtrl : MonoBehaviour {
	
	public GameObject m_InfoNewSprite;

	private SceneManager m_SceneManager;
	private Color color;
	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find ("SceneManager").GetComponent<SceneManager>();

		DialogManager.Instance.SetLabel ("Yes", "No", "Close");
	}

	void OnClick(){
		//通信環境の確認を追加
		if (Application.internetReachability.Equals (NetworkReachability.NotReachable)) {
			DialogManager.Instance.ShowSubmitDialog ("ネットワークエラー", "ネットワークにアクセスできません。" + Environment.NewLine + "電波状況をご確認の上、再度お試しください。", (bool result) => {
				Debug.Log ("NetWork Err!");
			});
			
			return;
		}

		m_SceneManager.UIButtonPauseCtrl(true);
		MonoSingleton<GlobalDataManager> .Instance.g_isPauseFlg = true;
		m_SceneManager.ShowPopupSceneAdd ("SceneEventStageSelect");
	}
}
