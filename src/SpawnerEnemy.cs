/*
 * Spawns enemies from inspector-configured entries, each triggered by frame count, by the enemy
 * castle's damage rate or by a touch switch. FixedUpdate drives everything. It first applies any
 * pending shockwave push to supporter-tagged objects. Then, while time runs and the battle is not
 * complete, it runs SpawnerCtrl and advances m_FlameCounter. Every spawn goes through Spawner,
 * which checks the global enemy cap and each entry's SpCount. An entry with useShockWave instead
 * calls ShockWave, whose delayed Invokes push supporters after 0.3 s and spawn the queued boss
 * after 1.5 s.
 */
using UnityEngine;

/// <summary>
/// 敵、敵城スポーンクラス
/// </summary>
public class SpawnerEnemy : MonoBehaviour {
	public int charaSu;	                      // キャラクターの数
	private GameObject p_parent;
	
	/// <summary>
	/// Values are not contiguous, and an entry set to eight matches no case in SpawnerCtrl, so it
	/// never spawns.
	/// </summary>
	public enum SpawnMode
	{
		Nomal                         = 0,
		Castle                        = 1,
		GimmickToutchTriggerOnce      = 2,
		GimmickToutchTriggerRepeat    = 4,
		CastleDamegeTriggerRepeat     = 5,
		eight                         = 8,
		
	}
	
	[System.Serializable]
	public class enemiesStatus{
		public SpawnMode SpawnMode       = SpawnMode.Nomal;
		/// <summary>
		/// Spawner decrements SpCount on each spawn unless isInfiniteFlg is set, and spawns nothing
		/// once it reaches zero.
		/// </summary>
		[Range(1,500)]
		public System.Int32 SpCount      = 1;
		public bool isInfiniteFlg        = false;
		
		[Range(1,50000)]
		public System.Int32 SpFirstFlame = 1;	                      // 初回出現
		[Range(0,50000)]
		public System.Int32 SpRebornFlameMin = 0;	                  // 再出現間隔(min)
		[Range(0,50000)]
		public System.Int32 SpRebornFlameRange = 0;	                  // 再出現間隔(range)
		/// <summary>
		/// The castle-triggered modes fire once the damage rate read from CastleEnemyCtrl is at or
		/// below this value; for example, 0.5 fires when the rate drops to 0.5.
		/// </summary>
		[Range(0.1f,1)]
		public float SpCastleDamegeRate = 1.0f;	                      // 敵城HP
		
		public GameObject  enemyObject;
		
		[HideInInspector]
		public bool  isFirstSapwn = false;
		[HideInInspector]
		public bool  isSpawnerEND = false;
		[HideInInspector]
		public int   nextSpawnFlame = 0;
		
		public EventSwitchEnemySpawn EventSwitchEnemySpawn;
		
		public bool useShockWave      = false;
		[HideInInspector]
		public bool isShockWaveShot   = false;
    }
	
	public int m_FlameCounter            = 0;
	
	private bool isShockWaveShotFlg      = false;
	
	private float m_CastleDamegeRate     = 1.0f ;                   // 敵城の残りHP割合
	
	private CastleEnemyCtrl m_CastleEnemyCtrl;
	
	public enemiesStatus[] m_enemies;
	
	private GameObject[] supporters;
	
	private Vector2 m_AddforceShockWave  = new Vector2(250,250);
	
	private Vector2 m_AddforceShockWaveTmp= Vector2.one;
	
	public GameObject [] ShockWaveEffects;
	/// <summary>
	/// Holds entries waiting for their delayed boss spawn; each ShockWave call enqueues one and
	/// each DispBoss dequeues one, first in first out.
	/// </summary>
	private System.Collections.Generic.Queue<enemiesStatus> m_Boss = new System.Collections.Generic.Queue<enemiesStatus>();
	
	// Use this for initialization
	void Start () {
		m_FlameCounter = 0;
		p_parent = GameObject.Find("BaseUI");
		m_CastleEnemyCtrl = GameObject.Find("CastleEnemy").GetComponent<CastleEnemyCtrl>();
		// Shockwave effects start hidden and are shown by ShockWave; null slots in the array are
		// skipped.
		foreach (GameObject effect in ShockWaveEffects) {
			if(effect == null)continue;
			effect.SetActive(false);
		}
	}
	
	// 衝撃波の印加
	void FixedUpdate() {
		if(isShockWaveShotFlg){
			supporters = GameObject.FindGameObjectsWithTag("supporter");
			float weight = 1.0f;
			foreach(GameObject obj in supporters)
			{
				weight = 1.0f;
				m_AddforceShockWaveTmp = m_AddforceShockWave;
				// A supporter-tagged object without a rigidbody is not pushed.
				if(obj.rigidbody2D!=null && obj.rigidbody2D.mass > 1){
					// For example, mass 2 gives weight 2.4 and a force of (600,600), while mass 1
					// or less keeps the base (250,250).
					weight = obj.rigidbody2D.mass * 1.2f;
					m_AddforceShockWaveTmp = m_AddforceShockWave * weight;
				}
				if(obj.rigidbody2D!=null) obj.rigidbody2D.AddForce(m_AddforceShockWaveTmp);
				// Receivers of the message get the unscaled base force, whatever the body's mass.
				obj.SendMessage("ReciveShockWave",m_AddforceShockWave,SendMessageOptions.DontRequireReceiver);
			}
			isShockWaveShotFlg = false;
		}
		if(Time.timeScale > 0 && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			SpawnerCtrl();
			m_FlameCounter ++;
		}
	}
	
	/// <summary>
	/// 通常モード
	/// </summary>
	void SpawnerCtrl(){
		foreach (enemiesStatus enemies in m_enemies){
			switch(enemies.SpawnMode){
			case SpawnMode.Nomal :
				// Fires when the counter is one less than SpFirstFlame, so SpFirstFlame 1 spawns
				// on the first FixedUpdate, at counter 0.
				if(enemies.SpFirstFlame == m_FlameCounter + 1){	     // first SP
					this.Spawner(enemies);
					enemies.isFirstSapwn = true;
					// Integer Random.Range excludes its upper bound, so Min 60 and Range 30 give a
					// delay of 60 to 89 frames, and Range 0 gives exactly Min.
					int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
					enemies.nextSpawnFlame = enemies.SpFirstFlame + rand;
				}
	            if(enemies.isFirstSapwn){                             // SP following
	    	        // An exact match is needed here. A spawn refused by the cap in Spawner is not
	    	        // retried, because the next frame is rescheduled either way.
	    	        if(enemies.nextSpawnFlame == m_FlameCounter){
		                this.Spawner(enemies);
						int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
						enemies.nextSpawnFlame = m_FlameCounter + rand;
	                }
	            }
				break;
			// 城のダメージ率を一回だけ条件に出現。
			case SpawnMode.Castle :
				// The rate is read again every frame in this mode, which overwrites any value
				// CastleDamageCatch stored.
				m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate();
				if(m_CastleDamegeRate <= enemies.SpCastleDamegeRate && !enemies.isSpawnerEND){   // 出現条件
					// The flag is set before spawning, so this entry fires only once even if the
					// cap refuses the spawn.
					enemies.isSpawnerEND = true;
					if(enemies.useShockWave && !enemies.isShockWaveShot){
						enemies.isShockWaveShot = true;
						ShockWave();
						// The boss is held here and spawned later by DispBoss, one for each shockwave.
						m_Boss.Enqueue(enemies);
					}else{
						this.Spawner(enemies);
					}
				}
	            break;
			case SpawnMode.CastleDamegeTriggerRepeat :
				// 城のダメージ率トリガー初回
				m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate();
				// isFirstSapwn marks that the trigger has fired; after that, the block below
				// repeats spawns on the reborn interval whatever the later damage rate.
				if(m_CastleDamegeRate <= enemies.SpCastleDamegeRate && !enemies.isFirstSapwn){   // 出現条件
					enemies.isFirstSapwn = true;
					int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
					enemies.nextSpawnFlame = m_FlameCounter + rand;
					if(enemies.useShockWave && !enemies.isShockWaveShot){
						enemies.isShockWaveShot = true;
						ShockWave();
						m_Boss.Enqueue(enemies);
					}else{
						this.Spawner(enemies);
					}
				}
				// 2週目以降
				if(enemies.isFirstSapwn){                             // SP following
	    	        if(enemies.nextSpawnFlame <= m_FlameCounter){
		                this.Spawner(enemies);
						int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
						enemies.nextSpawnFlame = m_FlameCounter + rand;
	                }
	            }
	            break;
			// スイッチ出現モード(一回のみ)
			case SpawnMode.GimmickToutchTriggerOnce :
				// Entries without an EventSwitchEnemySpawn are skipped. Only the first touch
				// starts the schedule, and later spawns come on the exact due frames with no
				// further touch needed.
				if(enemies.EventSwitchEnemySpawn != null){				
					// 初回
					if(enemies.EventSwitchEnemySpawn.isTargetTouch() && !enemies.isFirstSapwn){
						this.Spawner(enemies);
						enemies.isFirstSapwn = true;
						int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
						enemies.nextSpawnFlame = m_FlameCounter + rand;
					}
		            if(enemies.isFirstSapwn){                             // SP following
		    	        if(enemies.nextSpawnFlame == m_FlameCounter){
			                this.Spawner(enemies);
							int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
							enemies.nextSpawnFlame = m_FlameCounter + rand;
		                }
			        }
				}
				break;
			// スイッチ出現モード(一定間隔リピート)
			case SpawnMode.GimmickToutchTriggerRepeat :
				// Here each repeat also needs the switch to be touched on that frame; with <=, a
				// spawn that came due while untouched fires on the next touched frame.
				if(enemies.EventSwitchEnemySpawn != null){
					// 初回
					if(enemies.EventSwitchEnemySpawn.isTargetTouch() && !enemies.isFirstSapwn){
						this.Spawner(enemies);
						enemies.isFirstSapwn = true;
						int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
						enemies.nextSpawnFlame = m_FlameCounter + rand;
					}
		            if(enemies.isFirstSapwn){                             // SP following
		    	        if(enemies.nextSpawnFlame <= m_FlameCounter && enemies.EventSwitchEnemySpawn.isTargetTouch()){
			                this.Spawner(enemies);
							int rand = Random.Range(enemies.SpRebornFlameMin, enemies.SpRebornFlameMin + enemies.SpRebornFlameRange);
							enemies.nextSpawnFlame = m_FlameCounter + rand;
		                }
			        }
				}
	            break;
			}
		}
	}
	
	void Spawner(enemiesStatus obj) {
		// Keeps ten slots under the global cap; for example, with g_CharaApperCountMax 50, no
		// enemy spawns once 40 are counted.
		if(MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy >= MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountMax-10){
			return;
		}
		if(obj.SpCount > 0 || obj.isInfiniteFlg){
			// The clone and a separate attack-area object are both parented to BaseUI and scaled
			// by its x scale. They reference each other through CharaAttackController.m_baseObject
			// and CharaController.AttackEreaObject, so the enemy prefab needs a CharaController.
			GameObject go = (GameObject)Instantiate(obj.enemyObject, transform.position, transform.rotation);
			GameObject goAttackErea = new GameObject(go.name + "AttackErea" + charaSu);
			go.transform.parent = p_parent.transform;
			goAttackErea.transform.parent = p_parent.transform;
			goAttackErea.transform.localScale = Vector3.one;
			Vector3 moveVec = go.transform.position;
			moveVec.z = Random.Range (1f,3f) * -2f;
			go.transform.position = moveVec;
			go.transform.localScale *= p_parent.transform.localScale.x;
			goAttackErea.transform.localScale *= p_parent.transform.localScale.x;
			goAttackErea.AddComponent<BoxCollider2D>();
			goAttackErea.AddComponent<CharaAttackController>();
			goAttackErea.GetComponent<CharaAttackController>().m_baseObject = go;
			go.GetComponent<CharaController>().AttackEreaObject = goAttackErea;
			charaSu ++;
			MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy ++;
			
			if(!obj.isInfiniteFlg)obj.SpCount --;
		}
	}
	
	/// <summary>
	/// 章撃波起動
	/// </summary>
	private void ShockWave(){
		// Switches to the battle rock BGM and shows the effects at once; the push and the boss
		// spawn follow through Invoke, which runs on scaled time.
		MonoSingleton<SoundManager>.Instance.StopBGM();
		MonoSingleton<SoundManager>.Instance.PlayBGM_Direct(GlobalDataManager.BGM_GlobalName[GlobalDataManager.BGMLIST.BattleMainRockBGM]);
		foreach (GameObject effect in ShockWaveEffects) {
			if(effect == null)continue;
	     	effect.SetActive(true);
		}
		// 揺れ感知のディレイ処理
		Invoke ("ShockWaveShotFlgOn",0.3f);
		Invoke ("DispBoss",1.5f);
		return;
	}
	
	// フラグオン
	private void ShockWaveShotFlgOn(){
		isShockWaveShotFlg = true;
	}
	
	private void DispBoss(){
		// Dequeues the oldest waiting entry, so each call matches one earlier ShockWave enqueue,
		// and the spawn still goes through the cap and SpCount checks.
		this.Spawner(m_Boss.Dequeue());	
	}
	
	/// <summary>
	/// 敵城ダメージキャッチ処理
	/// </summary>
	/// <param name="damegeRate"></param>
	public void CastleDamageCatch(float damegeRate){
		// Only stores the rate; the castle modes in SpawnerCtrl overwrite it with a fresh read
		// each frame.
		m_CastleDamegeRate = damegeRate;
	}
}
