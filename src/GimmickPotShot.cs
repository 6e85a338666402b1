/*
 * Launches the target-tagged character that touches a pot, using one SpriteStudio sprite for both
 * the idle and shot animations. A stay event fills the contact list and calls PotShot, which plays
 * the shot with PlayCount 1, pushes each CharaController in the list and plays the flame effect.
 * Callback_AnimationFinished then restores the idle settings and reopens the gate held by
 * m_isJumpingFlg.
 */
using UnityEngine;
using System.Collections.Generic;

public class GimmickPotShot : MonoBehaviour {
	
	public SsSprite m_PotWaitAnime;
	public SsSprite m_PotShotAnime;
	private SsAssetDatabase _ssDatabase;
	private bool m_isJumpingFlg = false;
	
	public float m_SpringPowerX = 300;
	public float m_SpringPowerY = 850;
	public string m_TargetChara = "supporter";
	
	public GameObject m_FireEffect;
	
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	void OnTriggerStay2D (Collider2D col)
	{
		if(col.gameObject.tag == m_TargetChara) 
		{
			m_contactingObjects.Add(col);
			PotShot();
		}		
	}
	
	void OnTriggerExit2D (Collider2D col)
	{
		if(col.gameObject.tag == m_TargetChara)  
		{
		}		
	}
	
	void Start () {
		
		_ssDatabase = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
		if (m_PotWaitAnime) 
		{
			m_PotWaitAnime.AnimationFinished = Callback_AnimationFinished;
			m_PotWaitAnime.PlayCount = 0;
			m_PotWaitAnime.Speed = 1;
		}
		else
		{
			Debug.LogError("SsSprite Not Found. " + gameObject.name);
		}
	}
	
	void Update () {
	
		m_contactingObjects.Clear();
	}
	
	private void PotShot() {
		
		if (!m_isJumpingFlg)
		{
			m_PotWaitAnime.PlayCount = 1;
			m_isJumpingFlg = true;
			// m_PotShotAnime only supplies the animation name, and the clip itself is played on
			// m_PotWaitAnime.
			ChangeAnime(m_PotShotAnime.name);
		
			foreach(Collider2D col in m_contactingObjects)
			{
				if(col != null)
				{
					if(col.gameObject.GetComponent<CharaController>() != null)
					{
						col.gameObject.GetComponent<CharaController>().Jumpping(m_SpringPowerX, m_SpringPowerY);
						m_FireEffect.GetComponent<ParticleSystem>().Play();
					}
				}
			}
		}
	}
	
	public bool ChangeAnime(string name)
	{
		m_PotWaitAnime.Animation = _ssDatabase.GetAnime(name);
		m_PotWaitAnime.Play();
		
		return true;
	}

	/// <summary>
	/// アニメーション終了通知用コールバック
	/// </summary>
	/// <param name='sprite'>
	/// SsSprite情報
	/// </param>
	protected void Callback_AnimationFinished(SsSprite sprite)
	{
		// The sprite's own name is used as the key of the idle animation in the database.
		ChangeAnime(m_PotWaitAnime.name);
		m_PotWaitAnime.PlayCount = 0;
		m_PotWaitAnime.Speed = 1;
		m_isJumpingFlg = false;
	}
}
