/*
 * Moves this label under WorldPanel at unit scale and origin, and shows the name passed to
 * setParam.
 */
using UnityEngine;

public class MapLabelCtrl : MonoBehaviour {

	private UILabel m_label;
	private string m_MarKName = null;
	
	// Use this for initialization
	void Start () {
		m_label = gameObject.GetComponent<UILabel>();	
		transform.parent = GameObject.Find("WorldPanel").transform;
		transform.localScale = new Vector3(1,1,1);
		transform.localPosition= Vector3.zero;
		
		// setParam must run before Start, and a null name shows as empty text.
		m_label.text = string.Empty + m_MarKName;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void setParam(string DispName){

		m_MarKName = DispName;

	}

}
