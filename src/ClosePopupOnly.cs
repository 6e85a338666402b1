/*
 * On click, destroys CloseObject without touching pause state or scene buttons.
 */
using UnityEngine;

public class ClosePopupOnly : MonoBehaviour {
	public GameObject CloseObject;
	private SceneManager sm;

	void OnClick () {
		GameObject.Destroy (CloseObject);
	}
}
