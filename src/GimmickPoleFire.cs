/*
 * Runs a timed fire trap that damages enemy- and supporter-tagged colliders inside its trigger.
 * Each cycle plays the spray, arms damage after m_FirstAttackDelay and stops both five seconds
 * after it started. With the defaults, the spray starts at 15 s, deals damage from 16 s to 20 s,
 * and the next cycle begins at 25 s. Trigger callbacks collect contacts, Update passes them to
 * FireAttack and then empties the list, and a delayed reset limits damage to one volley per
 * m_DamageInterval.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickPoleFire : MonoBehaviour {

	public float m_StartDelay = 15f;
	public float m_RepeatTime = 10f;
	public ParticleSystem m_FireSprayPlefabs;
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	public int m_AttackPoint = 300; 
	public float m_FirstAttackDelay = 1f;
	public float m_DamageInterval = 0.5f;
	public float m_EnemyDmgRate = 0.5f;
	public GameObject m_EffectDamageSprite;
	
	private bool isFireAttackingFlg = false;
	private bool isDamageSendingFlg = false;
	
	
	private GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam();
	
	
	void OnTriggerStay2D (Collider2D col)
	{
		if(col.gameObject.tag == "enemy" 
		|| col.gameObject.tag == "supporter")
		{
			// Enter and Stay can both report the same collider in one step, and the Contains check
			// keeps it from being hit twice in one volley.
			if (!m_contactingObjects.Contains(col)) {
				m_contactingObjects.Add(col);
			}
		}
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if(col.gameObject.tag == "enemy" 
		|| col.gameObject.tag == "supporter")
		{
			if (!m_contactingObjects.Contains(col)) {
				m_contactingObjects.Add(col);
			}
		}
	}

	void Start () {
		
		m_EffectDamageSprite.GetComponent<ParticleSystem>().Stop();
		m_FireSprayPlefabs.Stop();
		

		InvokeRepeating("FireStart", m_StartDelay, m_RepeatTime);
	}
	
	void Update () {
	
		FireAttack();
		m_contactingObjects.Clear();
	}
	
	private void FireStart() {
		
		m_FireSprayPlefabs.Play();
		Invoke("AttackingFlgOn", m_FirstAttackDelay);
		Invoke("FireStop", 5f );
	}
	
	private void AttackingFlgOn() {
		isFireAttackingFlg = true;
	}
	
	private void FireStop() {
		
		m_FireSprayPlefabs.Stop();
		isFireAttackingFlg = false;
	}
	
	public void FireAttack () {
		
		if (!isFireAttackingFlg) return;
		
		if (isDamageSendingFlg) return;
		
		m_AttackParam.AbilityAttackRate = 0;
		m_AttackParam.AbilityDefenceRate = 0;
		m_AttackParam.AbilityProbability = 0;
		m_AttackParam.CharaAbility = string.Empty;
		
		m_AttackParam.CharaType = GlobalDataManager.CHARATYPE_GIMMICK;
		
		
		foreach(Collider2D col in m_contactingObjects)
		{
			if(col != null)
			{
				if( col.gameObject.tag == "enemy" )
				{
					// Enemies take a scaled share: with the defaults 300 × 0.5 gives 150, while
					// supporters take the full 300.
					m_AttackParam.AttackPoint = m_AttackPoint * m_EnemyDmgRate;
				}
				else
				{
					m_AttackParam.AttackPoint = m_AttackPoint;
				}
				
				
				col.gameObject.SendMessage("ReceiveDamage", m_AttackParam, SendMessageOptions.DontRequireReceiver);
				DamegeEffect(col);
			}
		}
		
		// This is set even when no collider was hit, so the throttle window starts on every pass
		// that gets past the attacking check.
		isDamageSendingFlg = true;
		Invoke("reset", m_DamageInterval);
	}
	private void reset() {
		
		isDamageSendingFlg = false;
	}
	
	private void DamegeEffect(Collider2D co) {
		if (m_EffectDamageSprite == null) return;

		Vector3 posi = co.transform.position;
		GameObject effObj = GameObject.Instantiate(m_EffectDamageSprite, posi, this.transform.rotation) as GameObject;
		effObj.transform.parent = co.transform;
		GameObject.Destroy(effObj, 2f);
	}
}
