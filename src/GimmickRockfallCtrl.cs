/*
 * Controls a small falling rock that damages supporter-tagged colliders. It removes itself after a
 * random lifetime, on reaching the supporter castle, or after a single-target hit. Unlike the big
 * rock, it attacks from OnTriggerEnter2D straight away and empties its contact list in
 * FixedUpdate.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickRockfallCtrl : MonoBehaviour {
	
	public int m_AttackPoint = 300; 
	public float m_LifeTime = 4f;
	public float m_LifeTimeRange = 0.5f;
	public bool isAttackRange = true;
	private bool isSingleAttackDestroy = true;
	public GameObject m_DestryEffectObj;
	
	private bool isSingleAttacking;
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	private GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam();
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.gameObject.tag == "supporter") 
		{
			if( col.gameObject.name =="CastleSuppoter")
			{
				DestroyAnime();
			}
			else
			{
				m_contactingObjects.Add(col);
				// The list still holds other colliders that entered since the last FixedUpdate, so
				// in range mode those are hit again by this call.
				BombAttack();
			}
		}
	}
	void OnTriggerExit2D (Collider2D col)
	{
			isSingleAttacking = false;
	}
 
	void  Start () {
	
		float randomNum = Random.Range (0, m_LifeTimeRange);
		Invoke("DestroyAnime", m_LifeTime + randomNum);
	}
	
	void FixedUpdate () {
	
		m_contactingObjects.Clear();
	}
	
	public void BombAttack () 
	{
		
		m_AttackParam.AttackPoint = m_AttackPoint;
		m_AttackParam.AbilityAttackRate = 0;
		m_AttackParam.AbilityDefenceRate = 0;
		m_AttackParam.AbilityProbability = 0;
		m_AttackParam.CharaAbility = string.Empty;
		
		m_AttackParam.CharaType = GlobalDataManager.CHARATYPE_GIMMICK;
		
		
		if (isAttackRange) {
			foreach(Collider2D col in m_contactingObjects)
			{
				if(col != null)
				{
					col.gameObject.SendMessage("ReceiveDamage", m_AttackParam, SendMessageOptions.DontRequireReceiver);
				}
			}		
		} else {
			
			if (!isSingleAttacking) {
				isSingleAttacking = true;
				
				if (m_contactingObjects != null && m_contactingObjects.Count > 0)
				{
					m_contactingObjects[0].gameObject.SendMessage("ReceiveDamage", m_AttackParam, SendMessageOptions.DontRequireReceiver);
					
					if (isSingleAttackDestroy) {
						DestroyAnime();
					}
				}
			}
		}
	}
	
	private void DestroyAnime () {
		gameObject.SetActive(false);
		if (m_DestryEffectObj != null) {
		string name = m_DestryEffectObj.name;
			
			// The effect is loaded again by name, so a prefab with that name must sit in a
			// Resources folder; the assigned object is used only for its name.
			GameObject prefab = Resources.Load<GameObject> (name);
			GameObject obj = Instantiate(prefab, this.transform.position, Quaternion.identity) as GameObject;
			Destroy(obj, 1.0f);
		}

		Destroy(gameObject);
	}
	
}
