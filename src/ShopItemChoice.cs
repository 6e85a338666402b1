/*
 * When NGUI reports this object as selected, it sends SelectItemPanelDisp with this object to the
 * scene object named System, which is found once at Start.
 */
using UnityEngine;

public class ShopItemChoice : MonoBehaviour {

	private GameObject m_system;

	// Use this for initialization
	void Start () {

		m_system = GameObject.Find ("System");
	}

	void OnSelect(bool input){
		if(input){
			Debug.Log ("Selected --> " + gameObject.name);
			m_system.gameObject.SendMessage("SelectItemPanelDisp",gameObject);
		}
	}
}
