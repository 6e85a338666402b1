/*
 * Tracks the player's castle HP, computed from saved upgrade levels, and shows it through
 * CastleLife. ReceiveDamage flashes red, shakes the castle and subtracts damage. When HP first
 * reaches zero while the battle is not complete, it sets the shared flags with win false, zooms
 * the camera, halves the time scale, starts repeating burst effects and opens the battle end popup
 * after 3 s. DispSceneBattleEnd and setCastleContinueMode both stop the bursts and restore
 * position and color; setCastleContinueMode also refills HP for a continue.
 */
using UnityEngine;
using System.Collections;

public class CastleSupporterCtrl : MonoBehaviour {

	public float posX_Margine;			// 攻撃時のCS揺れ
	public float posY_Margine;			// 攻撃時のCS揺れ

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

	/////////////////////////////////////////////////////////////////////////////

	void Start ()
	{
		m_UICamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UICamera"));
		m_SceneManager	= GameObject.Find("SceneManager").GetComponent<SceneManager>();
		m_Panel = GameObject.Find ("Panel");
		// Places the castle at the parent's origin, which initPosition returns it to by zeroing x.
		gameObject.transform.localPosition = Vector3.zero;

		Init();
		m_parameters = new Hashtable();
	}

	/// <summary>
	/// 城のスペックを設定する
	/// </summary>
	private void Init ()
	{
		// For example, pwCastleHPLv 3 and treCastleHP 4 give 3 * 1000 + 4 * 250 = 4000 HP.
		m_CastleHP_Max = GlobalDataManager.gSaveGameData.pwCastleHPLv * 1000 + GlobalDataManager.gSaveGameData.treCastleHP *250;

		m_CastleHP_Now = m_CastleHP_Max;

		m_CastleLife.SetCastleLife(m_CastleHP_Max, m_CastleHP_Max);
	}

	/// <summary>
	/// 被ダメ時の処理
	/// </summary>
	public void ReceiveDamage(GlobalDataManager.AttackParam AttackParam){
		if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg)
			MonoSingleton<SoundManager>.Instance.PlaySE(8);

		// Every hit flashes and shakes, and each one schedules its own resetColor and
		// initPosition.
		iTween.ColorFrom(gameObject, Color.red, 0.0f);
		Invoke("resetColor", 0.2f);

		if (m_CastleHP_Now > 0)
			m_CastleHP_Now -= (int)AttackParam.AttackPoint;

		// The battle-complete flag is set inside, so the defeat sequence runs once, and is skipped
		// if the enemy castle already ended the battle.
		if (m_CastleHP_Now <= 0 && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			m_CastleHP_Now = 0;
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg = true;
			CameraCtrl();                                   //!< カメラのズーム
			Time.timeScale = 0.5f;
			breokenEffects();
			// Invoke counts scaled time, so at half speed this 3 s wait is roughly 6 s of real
			// time.
			Invoke("DispSceneBattleEnd", 3.0f);
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg = false;
		}
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now, m_CastleHP_Max);

		// Cleared first because Hashtable.Add throws on a key left from the previous hit.
		m_parameters.Clear();
		m_parameters.Add("x",0.2);
		m_parameters.Add("y",0);
		m_parameters.Add("time",0.3);
		m_parameters.Add("islocal",true);
		iTween.ShakePosition(gameObject,m_parameters);
		Invoke("initPosition", 0.31f);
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
		// Stops the bursts and undoes any pending shake offset and red tint before the popup
		// appears.
		CancelInvoke("CreateEffects");
		initPosition();
		resetColor();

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
	/// 位置を初期位置に戻す
	/// </summary>
	private void initPosition(){
		Vector3	pos = transform.localPosition;
		pos.x = 0;
		gameObject.transform.localPosition = pos;
    }

	/// <summary>
	/// 何回も炸裂するエフェクトを破壊対象の中心に表現
	/// </summary>
	private void breokenEffects()
	{

		InvokeRepeating("CreateEffects", 0.0f, 0.1f);
	}
	
	/// <summary>
	/// 呼梅されると炸裂するエフェクトを表示
	/// </summary>
	private void CreateEffects()
	{
		m_pos.x = m_parentObject.transform.position.x + UnityEngine.Random.Range(-3.0f, 3.0f);
		m_pos.y = m_parentObject.transform.position.y + UnityEngine.Random.Range(-3.0f, 3.0f);
		m_pos.z = -1.0f;

		GameObject effect = (GameObject)Instantiate(Resources.Load<GameObject>("2D_Hit_05"),m_pos,transform.rotation);

		effect.transform.parent = m_parentObject.transform;
		m_pos.x = 1.5f;
		m_pos.y = 1.5f;
		m_pos.z = 1.0f;
		effect.transform.localScale = m_pos;

		Destroy(effect, 0.7f);
	}

	/// <summary>
	/// Puts the castle back into play after a loss. It stops the bursts, restores position and
	/// color, and recomputes full HP through Init.
	/// </summary>
	public void setCastleContinueMode(){
		CancelInvoke("CreateEffects");
		initPosition();
		resetColor();
		Init();//!< 城 ステータス設定

		// CastleLife still holds the last shown HP (0 after a loss), so the bar tweens up from
		// there to the refilled maximum.
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now, m_CastleHP_Max);
	}
}
