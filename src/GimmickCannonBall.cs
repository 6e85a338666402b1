/*
 * A cannon ball whose damage, fuse time and blast radius scale with saved upgrade levels. Its
 * trigger collider gathers enemies in range. GimmickCannonBallBase calls BombAttack on an enemy
 * collision, which damages every gathered enemy and explodes the ball. Without such a hit,
 * DestroyAnime explodes it one second before the Destroy scheduled in Start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 砲弾クラス
/// </summary>
public class GimmickCannonBall : MonoBehaviour {

	/// <summary>
	/// Hskのエフェクトオブジェクト
	/// </summary>
	public ParticleSystem m_EffectObj;

	/// <summary>
	/// 爆発エフェクトオブジェクト
	/// </summary>
	public GameObject m_DestryEffectObj;

	/// <summary>
	/// The m_ cannon ball sprite.
	/// </summary>
	public GameObject m_CannonBallSprite;

	/// <summary>
	/// The controller.
	/// </summary>
	CannonController controller;

	float m_CanonBallMassPitch;
	
	/// <summary>
	/// 爆発範囲内のオブジェクトのリスト
	/// </summary>
	protected List<Collider2D> m_contactingObjects = new List<Collider2D>();
	
	/// <summary>
	/// 攻撃力
	/// </summary>
	[Range(0, 20000)]
	public int m_AttackPoint = 100;
	
	/// <summary>
	/// 攻撃パラメータ
	/// </summary>
	GlobalDataManager.AttackParam m_AttackParam = new GlobalDataManager.AttackParam ();

	private static string ATTACKPARA_CHARATYPE = "CharaType";
	private static string ATTACKPARA_ABILITY = "CharaAbility";
	private static string ATTACKPARA_ATTACKPOINT = "AttackPoint";

	/// <summary>
	/// オブジェクトに接触した場合の処理.
	/// </summary>
	/// <param name="col">Col.</param>
	void OnCollisionEnter2D(Collision2D col){
		try {
			m_EffectObj.Stop();
		} catch (System.Exception) {}

	}
	
	/// <summary>
	/// 爆発範囲内にはいった場合、リストに格納する（敵のみ）
	/// </summary>
	/// <param name="col">Col.</param>
	void OnTriggerEnter2D( Collider2D col ){
		// The object named CastleEnemy is never gathered, so blasts skip it even though it is
		// tagged enemy.
		if(col.gameObject.tag == "enemy" && col.gameObject.name != "CastleEnemy") { 
			m_contactingObjects.Add( col );
		}
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// シーンからコントローラを取得
		controller = FindObjectOfType<CannonController> ();
		// A CannonController must be present in the scene, because its mass settings are read
		// here.
		m_CanonBallMassPitch = controller.m_CanonBallMassPitch;
		int AttackLv = GlobalDataManager.gSaveGameData.pwBombAttackLv;
 		
		// 爆弾
		GetComponent<Rigidbody2D> ().mass = controller.m_CannonBallMassBase;
		int treCannonAttackLv = GlobalDataManager.gSaveGameData.treCannonAttack;
		// For example, bomb attack level 3 and cannon treasure level 5 give 3*120+200 = 560, plus
		// 5*22 = 110, for 670 damage.
		m_AttackPoint = ( AttackLv * 120 ) + 200;
		m_AttackPoint += (treCannonAttackLv * 22); // 砲台レベル積算
		
		// エフェクトを非表示を設定
		m_DestryEffectObj.SetActive ( false );

		// 爆発までの時間は自走時間から計算
		float m_LifeTime = 4 +
						   ( GlobalDataManager.gSaveGameData.pwBombLengthLv * 0.1f ) + 
						   ( AttackLv * 0.1f );
		// With bomb length level 10 and attack level 3 the fuse is 4 + 1.0 + 0.3 = 5.3 s, so
		// DestroyAnime is invoked at 4.3 s and this Destroy at 5.3 s.
		Destroy(gameObject, m_LifeTime);
		Invoke ( "DestroyAnime",m_LifeTime - 1);

		// 爆弾コリジョンも調整
		CircleCollider2D circuit2D = GetComponent<CircleCollider2D> ();
		// The blast radius grows 0.17 per attack level; level 3 gives 1.2 + 0.51 = 1.71.
		circuit2D.radius = 1.2f + (AttackLv * 0.17f);
	}
	
	/// <summary>
	/// 爆発アタックの処理
	/// </summary>
	public void BombAttack () {
		// Every gathered enemy gets the same full m_AttackPoint. Entries whose objects were
		// destroyed compare equal to null and are skipped.
		foreach(Collider2D c in m_contactingObjects){
			if(c != null){
				m_AttackParam.AttackPoint = m_AttackPoint;
				m_AttackParam.AbilityAttackRate = 0.0f;
				m_AttackParam.AbilityDefenceRate = 0.0f;
				m_AttackParam.AbilityProbability = 0.0f;
				m_AttackParam.CharaAbility = string.Empty;
				m_AttackParam.CharaType = "CannonBall";
				c.gameObject.SendMessage ("ReceiveDamage", m_AttackParam,SendMessageOptions.DontRequireReceiver);
			}
		}
		//爆発!!
		DestroyAnime();
	}

	/// <summary>
	/// Destroies the anime.
	/// </summary>
	void DestroyAnime () {
		// The effect tier follows bomb attack level: below 10 uses Lv1, 10 to 19 uses Lv2, and 20
		// or more uses Lv3. The prefab is loaded from Resources by that name.
		m_CannonBallSprite.SetActive (false);
		string effectObj = "2D_Hit_06_Lv1";
		int lv = GlobalDataManager.gSaveGameData.pwBombAttackLv;
		if (lv >= 20) {
			effectObj = "2D_Hit_06_Lv3";
		} else if (lv >= 10) {
			effectObj = "2D_Hit_06_Lv2";
		}
		GameObject go = Instantiate (Resources.Load<GameObject> (effectObj), transform.position, Quaternion.identity) as GameObject;
		Destroy (go, 1f);
		// This method runs either from BombAttack or from the timed Invoke. Destroying the object
		// also cancels any invoke still pending on it.
		Destroy ( gameObject );
	}
}
