/*
 * Runs a cannon bomb. Start sets its mass, attack power and lifetime from save-data levels and the
 * CannonController, and schedules the explosion visuals one second before the lifetime ends. Enemy
 * and BreakObjects colliders entering the trigger zone are tracked in m_contactingObjects.
 * Touching a BreakObjects, or an enemy hitting the linked TonBallBase, calls BombAttack, which
 * sends ReceiveNockBack with m_AttackPoint to every tracked collider.
 */
using UnityEngine;
using System.Collections.Generic;

public class TonBall : MonoBehaviour {

	public ParticleSystem m_EffectObj;
	public GameObject m_CannonBallSprite;	//爆発終了時に消えるオブジェクト
	public GameObject m_DestryEffectObj;	//爆発終了時に出現するオブジェクト

	[Range(0, 20000)]
	public int	m_AttackPoint = 100;

	private CannonController controller;
	private float m_TonBallMassPitch;	//大砲レベルアップに伴った追加数値

	protected List<Collider2D> m_contactingObjects = new List<Collider2D>(); // ゾーン侵入中の敵情報リスト

	void OnCollisionEnter2D(Collision2D col) {

		try{
			m_EffectObj.Stop ();
		}catch(System.Exception e){
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "enemy" || col.gameObject.tag == "BreakObjects") {

			if (col.gameObject.name != "CastleEnemy") {

				//キャッスルだと全体攻撃に見える為除外
				m_contactingObjects.Add (col);
			}

			if(col.gameObject.tag == "BreakObjects"){
				// The breakable was added to the list just before, so this blast hits it too.
				BombAttack();
			}

		}

	}

	void OnTriggerExit2D(Collider2D col)
	{
		// What leaves the zone is no longer hit by the blast.
		m_contactingObjects.Remove (col);
	}

	void Start () {

		controller = FindObjectOfType<CannonController> ();
		m_TonBallMassPitch = controller.m_TonBallMassPitch;	//大砲レベルアップに伴った追加数値

		int t_Mass = GlobalDataManager.gSaveGameData.pwBombAttackLv; //ブルーストーン
		// For example, level 3 with pitch 0.5 and base 1 gives a mass of 2.5.
		rigidbody2D.mass = t_Mass *  m_TonBallMassPitch + controller.m_TonBallMassBase;		//レベルアップに伴った 質量増加



		int t_treTonBombAttack = GlobalDataManager.gSaveGameData.treTonBombAttack * 10 ;
		// Replaces the inspector value: level 3 and treTonBombAttack 2 give 3*50 + 20 = 170.
		m_AttackPoint = t_Mass *50 + t_treTonBombAttack;


		//オブジェクトの爆発風演出もしない	
		m_DestryEffectObj.SetActive (false);


		//減衰値
		float Second = 3f + GlobalDataManager.gSaveGameData.pwBombLengthLv * 0.1f + t_Mass*0.1f;


		//爆弾自体が消えるまでの速さ
		Destroy (gameObject, Second);
		
		//爆弾の速度が無くなりエフェクトが消え終わるスピード-1
		Invoke ("DestroyAnime", Second - 1f);


	}

	/// <summary>
	/// 現在接触している敵へのダメージ付与処理
	/// </summary>
	public void BombAttack()
	{
		foreach (Collider2D target in m_contactingObjects)
		{
			if (target != null)
			{
				try{
					// The attack value is sent as a float.
					target.gameObject.SendMessage("ReceiveNockBack", (float)m_AttackPoint, SendMessageOptions.DontRequireReceiver);

				}catch(System.Exception e){
				}
			}
		}
	}


	void DestroyAnime(){

		m_CannonBallSprite.SetActive (false);
		
		//爆発風エフェクトと速度無くなり死滅までの差分  MAX1秒
		GameObject obj = Resources.Load<GameObject>(m_DestryEffectObj.name);
		GameObject o = (GameObject)GameObject.Instantiate(obj, this.transform.position, Quaternion.identity);
		
		Destroy(o, 1f);	


		Destroy(gameObject);	//オブジェクトを削除

	}
}
