/*
 * Closes a popup on click: re-enables scene buttons through SceneManager, destroys CloseObject,
 * and clears the global pause and added-dialog flags.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour {
	public GameObject CloseObject;
	private SceneManager sm;

	// Use this for initialization
	void Start () {
	sm = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}
	
	void OnClick () {
		sm.UIButtonPauseCtrl (false);
		GameObject.Destroy (CloseObject);
		GlobalDataManager.Instance.g_isPauseFlg = false;
		GlobalDataManager.Instance.g_isScenAddDialogDispFlg = false;
	}
}
