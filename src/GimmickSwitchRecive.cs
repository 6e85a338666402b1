/*
 * Receives a switch state through ReciveSwitchStatus and sets every listed target active or
 * inactive to match.
 */
using UnityEngine;

public class GimmickSwitchRecive : MonoBehaviour {

	private bool m_isGimmickSwicthON = false;

	public GameObject[] TatgetObjects;
	
	public void ReciveSwitchStatus (bool OnOff) {


		m_isGimmickSwicthON = OnOff;
		foreach (GameObject ga in TatgetObjects) {
			ga.SetActive (OnOff);
		}

	}
}
