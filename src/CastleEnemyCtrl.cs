/*
 * Tracks the enemy castle's hit points, shows them through a CastleLife bar and plays hit
 * feedback. ReceiveDamage subtracts each attack. The first time HP reaches zero while the battle
 * is not yet complete, it sets the shared battle-complete and win flags in GlobalDataManager, pans
 * and zooms the main camera, halves the time scale, starts a repeating burst of hit effects and
 * opens the battle end popup two seconds later. Shake and red flash are throttled by m_isInitPos,
 * which initPosition sets back after each shake. Start must run before ReceiveDamage, because it
 * creates m_parameters and fills the bar.
 */
using UnityEngine;
using System.Collections;

public class CastleEnemyCtrl : MonoBehaviour {

	public float posX_Margine;			// 攻撃時のCS揺れ
	public float posY_Margine;			// 攻撃時のCS揺れ

	[Range(500, 1000000)]
	public int m_CastleHP_Max;
	public int m_CastleHP_Now;

	public GameObject m_parentObject;
	public CastleLife m_CastleLife;
	private GameObject m_Panel;
	private Camera m_UICamera;
	private SceneManager	m_SceneManager;
	public GameObject m_CameraPosObject;

	private Hashtable	m_parameters;
	private Vector3		m_pos;
	
	/// <summary>
	/// True while the castle is at rest. A shake sets it false, and initPosition sets it true 0.31
	/// s later, so hits in between still lower HP but start no second shake or flash.
	/// </summary>
	private bool m_isInitPos = true;

	/////////////////////////////////////////////////////////////////////////////

	void Start ()
	{
		m_UICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UICamera"));
		m_SceneManager	= GameObject.Find("SceneManager").GetComponent<SceneManager>();
		m_Panel = GameObject.Find ("Panel");
		// Starts at the parent's origin, so initPosition, which only zeroes x, brings the castle
		// back to this spot after a shake.
		gameObject.transform.localPosition = Vector3.zero;

		m_CastleHP_Now = m_CastleHP_Max;
		// Passing the maximum twice starts both sliders full.
		m_CastleLife.SetCastleLife(m_CastleHP_Max, m_CastleHP_Max);
		
		m_parameters = new Hashtable();
	}

	/// <summary>
	/// 攻撃時のアクション
	/// </summary>
	public void ReceiveDamage(GlobalDataManager.AttackParam AttackParam)
	{
		if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg)
			MonoSingleton<SoundManager>.Instance.PlaySE(8);

		// HP can overshoot below zero, for example 300 HP hit by 500 gives -200, which the block
		// below clamps to 0.
		if (m_CastleHP_Now > 0)
			m_CastleHP_Now -= (int)AttackParam.AttackPoint;

		// The battle-complete flag is set inside, so this sequence runs once, and not at all if
		// the battle was already decided.
		if (m_CastleHP_Now <= 0 && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg)
		{
			m_CastleHP_Now = 0;
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg = true;
			CameraCtrl();                                   //!< カメラのズーム
			// Invoke waits in scaled time, so at half speed the 2.0 s delay below lasts about 4 s
			// of real time.
			Time.timeScale = 0.5f;
			breokenEffects();
			Invoke("DispSceneBattleEnd", 2.0f);
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg = true;
		}

		if(m_isInitPos)
		{
			iTween.ColorFrom(gameObject, Color.red, 0.0f);
			Invoke("resetColor", 0.2f);
			
			// m_parameters is reused between hits; without Clear, Hashtable.Add would throw on the
			// keys left from the previous shake.
			m_parameters.Clear();
			m_parameters.Add("x",0.2);
			m_parameters.Add("y",0);
			m_parameters.Add("time",0.3);
			m_parameters.Add("islocal",true);
			iTween.ShakePosition(gameObject,m_parameters);
			// 0.31 s is just past the 0.3 s shake, so the x reset and the re-arming of m_isInitPos
			// happen after iTween has finished moving the object.
			Invoke("initPosition", 0.31f);
			m_isInitPos = false;
		}
		
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now, m_CastleHP_Max);
	}
	
	private void CameraCtrl()
	{
		float posZ = Camera.main.transform.gameObject.transform.position.z;
		Vector3 targetPos = m_CameraPosObject.transform.position;
		targetPos.z = posZ;
		iTween.MoveTo(Camera.main.transform.gameObject,targetPos, 2.0f);
		
		///////////////////////
		//game camera ズーム用
		float startCameraSize = Camera.main.orthographicSize;
		// iTween calls UpdateHandler on this object with each interpolated size, and that handler
		// writes it to the main camera, zooming from the current size to 6.5 over 2 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", startCameraSize, "to", 6.5f, "time", 2.0f, "onupdate", "UpdateHandler"));
	}
	
	/// <summary>
	/// game camera ズーム用
	/// </summary>
	/// <param name="value">Value.</param>
	private void UpdateHandler(float value)
	{
		Camera.main.orthographicSize = value;
	}
	
	/// <summary>
	/// ゲーム終了シーンを表示する
	/// </summary>
	private void DispSceneBattleEnd()
	{
		m_SceneManager.ShowPopupSceneAdd("SceneBattleEnd");
	}
	
	/// <summary>
	/// 赤くなるのを元の色に戻す
	/// </summary>
	private void resetColor()
	{
		gameObject.renderer.material.color = Color.white;
	}

	/// <summary>
	/// 攻撃処理用メソット..
	/// void initPosition(){...
	/// 位置を初期位置に戻す
	/// </summary>
	private void initPosition()
	{
		Vector3	pos = transform.localPosition;
		pos.x = 0;
		gameObject.transform.localPosition = pos;
		m_isInitPos = true;
	}

	/// <summary>
	/// 何回も炸裂するエフェクトを破壊対象の中心に表現
	/// </summary>
	private void breokenEffects()
	{
		// Fires at once, then every 0.1 s, and each call spawns one effect.
		InvokeRepeating("CreateEffects", 0.0f, 0.1f);
	}
	
	/// <summary>
	/// 呼梅されると炸裂するエフェクトを表示
	/// </summary>
	private void CreateEffects()
	{
		// Each burst lands within 3 units of the parent in x and y, at z -1.
		m_pos.x = m_parentObject.transform.position.x + Random.Range(-3.0f, 3.0f);
		m_pos.y = m_parentObject.transform.position.y + Random.Range(-3.0f, 3.0f);
		m_pos.z = -1.0f;
		
		GameObject effect = (GameObject)Instantiate(Resources.Load<GameObject>("2D_Hit_05"),m_pos,transform.rotation);
		
		effect.transform.parent = m_parentObject.transform;
		// m_pos is reused as scratch space, here holding the effect's scale.
		m_pos.x = 1.5f;
		m_pos.y = 1.5f;
		m_pos.z = 1.0f;
		effect.transform.localScale = m_pos;
		
		// With a 0.7 s lifetime at one spawn per 0.1 s, about seven bursts exist at a time.
		Destroy(effect, 0.7f);
	}

	/// <summary>
	/// 城のHPを返す
	/// </summary>
	/// <returns>The castle damage rate.</returns>
	public float getCastleDamageRate(){
		// Both casts avoid integer division, which would give 0 for any partial HP; for example,
		// 2500 of 10000 gives 0.25.
		float resHP	= (float)m_CastleHP_Now/(float)m_CastleHP_Max;
		return resHP;
	}
}
