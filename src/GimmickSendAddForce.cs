/*
 * Pushes target-tagged objects inside its trigger by sending receiveAddForce with m_sendForce to
 * each one on every frame the flag is on; the contact list is cleared after each Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickSendAddForce : MonoBehaviour {
	
	[Range(0, 2000)]
	public float m_sendForce;
	public bool m_isAddforceNow = false;
	
	public string m_TargetObject = "Gimmick";
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	void OnTriggerStay2D (Collider2D col)
	{
		if(col.gameObject.tag == m_TargetObject) 
		{
			m_contactingObjects.Add(col);
		}
			// This sits outside the tag check, so any staying collider turns pushing on, while
			// only a target-tagged exit turns it off.
			m_isAddforceNow = true;
	}
	
	void OnTriggerExit2D (Collider2D col)
	{
		if(col.gameObject.tag == m_TargetObject) 
		{
			m_isAddforceNow = false;
		}
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (m_isAddforceNow) {
			
			CheckAddForce();
		}
		m_contactingObjects.Clear();
	}
	
	private void CheckAddForce () {
		
		foreach(Collider2D col in m_contactingObjects)
		{
			if(col != null)
			{
				col.gameObject.SendMessage("receiveAddForce",m_sendForce, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	
}
