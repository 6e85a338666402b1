/*
 * Controls one big falling rock that damages the side chosen by the switch it touches. It removes
 * itself after a random lifetime, after a single-target hit, or on reaching a castle. Contacts
 * gathered by OnTriggerStay2D are processed by BombAttack in Update and then cleared. Whichever
 * removal path runs, OnDestroy reports back to the spawner or switch controller that created it,
 * which is how the next rock gets scheduled.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickRockfallBigCtrl : MonoBehaviour {
	
	public int m_AttackPoint = 300; 
	public float m_LifeTime = 4f;
	public float m_LifeTimeRange = 0.5f;
	public bool isAttackRange = true;
	private bool isSingleAttackDestroy = true;
	
	public GimmickSpawnerBigRocks m_ParentSpawner;
	public GimmickSwitchContoller m_GimmickSwitchContoller;
	public GameObject m_DestryEffectObj;
	
	private bool isSingleAttacking;
	private string TargetTag;
	private bool isQuitting = false;
	private bool oneceFlg = false;
	
	public SpawnMode m_SpawnMode =SpawnMode.ReSpawnerMode;
	public enum SpawnMode
	{
		ReSpawnerMode =0,
		SwicthMode=1,
	};
 
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	private GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam();
	
	void OnTriggerStay2D (Collider2D col)
	{
		// TargetTag stays unset until the rock touches one of these switch objects, so no collider
		// matches before then.
		if(col.gameObject.name == "EnemySwitch") TargetTag = "enemy";
		if(col.gameObject.name == "SupporterSwitch") TargetTag = "supporter";
		
		if(col.gameObject.tag == TargetTag ) 
		{
			if( col.gameObject.name =="CastleSuppoter"|| col.gameObject.name =="CastleEnemy")
			{
				if(!oneceFlg)
				{
					delayDestroy();
				}
			}
			else
			{
				m_contactingObjects.Add(col);
			}
		}
	}
	void OnTriggerExit2D (Collider2D col)
	{
			// Any exit, from any collider, re-arms single-target mode.
			isSingleAttacking = false;
	}
 
	void Start () {
	
		// The float Range overload includes both ends, so with the defaults the rock lives between
		// 4 and 4.5 s.
		float randomNum = Random.Range (0, m_LifeTimeRange);
		Invoke("DestroyAnime", m_LifeTime + randomNum);
	}
	
	void Update () {
	
		BombAttack();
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
				// This is set before the contact check, so a step with no contact still uses up
				// the single attack until the next trigger exit.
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
		if (m_DestryEffectObj != null && !isQuitting) {

			GameObject obj = Instantiate(m_DestryEffectObj, this.transform.position, Quaternion.identity) as GameObject;
			Destroy(obj, 1.0f);
		}
		Destroy(gameObject);
	}
	
	public void DestroyBigRock (float delayTime) {
		
		if (!oneceFlg) 
		{
			Invoke("delayDestroy", delayTime);
		}
	}
	
	private void delayDestroy()
	{

		oneceFlg = true;
		if (m_DestryEffectObj != null && !isQuitting) {
			
			GameObject obj = Instantiate(m_DestryEffectObj, this.transform.position, Quaternion.identity) as GameObject;
			Destroy(obj, 1.0f);
		}
		
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
	
	void OnApplicationQuit () {
		
		isQuitting = true;
	}
	
	void OnDestroy () {
		
		switch (m_SpawnMode)
		{
		case SpawnMode.ReSpawnerMode :
			 // The spawner reference is set by GimmickSpawnerBigRocks.Spawner and is not
			 // null-checked here, so in this mode the rock must come from that spawner; the call
			 // lets it schedule the next rock.
			 m_ParentSpawner.SpawnerBigRockstDestoryed();
			break;
		case SpawnMode.SwicthMode :
			if(m_GimmickSwitchContoller != null) m_GimmickSwitchContoller.ReciveReset();
			break;
		}
	}
}
