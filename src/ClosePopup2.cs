/*
 * On click, restores normal time scale, has SceneManager close its second popup scene, and
 * destroys CloseObject.
 */
using UnityEngine;

public class ClosePopup2 : MonoBehaviour {
	public GameObject CloseObject;
	private SceneManager sm;

	// Use this for initialization
	void Start () {
		sm = GameObject.Find ("SceneManager").GetComponent<SceneManager>();
	}
	
	void OnClick () {
		Time.timeScale = 1f;
		sm.ClosePopupSceneSecond ();
		GameObject.Destroy (CloseObject);
	}
}
