/*
 * Shakes an object in place through iTween whenever ReceiveDamage reaches it, and counts its break
 * HP down along the way.
 */
using UnityEngine;
using System.Collections;

public class GimmickShakeObject : MonoBehaviour {

	public float m_ShakeRangeX = 0.0f;
	public float m_ShakeRangeY = 0.3f;
	public float m_ShakeInterval = 0.3f;
	
	public bool isUseBreakHP = true;
	public int m_BreakHP = 1000;
	
	protected bool _isDestroy = false;
	protected bool _isOnApplicationQuit = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void ReceiveDamage (GlobalDataManager.AttackParam AttackParam)
	{
		if(_isDestroy)
		{
			return;
		}
		
		if (isUseBreakHP) {
			if (m_BreakHP > 0) {
				
				m_BreakHP -= (int)AttackParam.AttackPoint;
				
			} else {
				// Once HP is zero or below, the next hit retags the object as Untagged. For
				// example, 1000 HP reaches -200 after four 300-point hits, and the fifth hit
				// clears the tag.
				this.gameObject.tag = "Untagged";
			}
		}
		
		
		Hashtable iParam = new Hashtable();
		iParam.Add("x", 0.2);
		iParam.Add("y", m_ShakeRangeY);
		iParam.Add("time", m_ShakeInterval);
		iParam.Add("islocal", true);
		
		iTween.ShakePosition(gameObject, iParam);
		
		
	}
	
	private void initPosition () {
		Vector3 vec = transform.localPosition;
		vec.x = 0;
		
		gameObject.transform.localPosition = vec;
	}
	
	void OnDestroy()
	{
		if(!this._isOnApplicationQuit)
		{
			this._isDestroy = true;
		}
	}
}
