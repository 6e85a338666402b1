/*
 * Spawns enemies for endless mode on a physics-step timer and never destroys its spawners. Each
 * FixedUpdate runs SpawnerCtrl, which checks every entry of m_enemies by its SpawnMode (a frame
 * time, a castle damage threshold, or a gimmick touch) and calls Spawner, then advances
 * m_FlameCounter. Castle-triggered entries that use a shock wave push all supporters back and
 * reach Spawner later through the m_Boss queue. Spawner is capped by a global enemy count shared
 * through GlobalDataManager.
 */
using UnityEngine;
using System;

/// <summary>
/// キャラクターをスポーンさせる処理
/// endless用の奴です。destroyはしない奴です
/// </summary>
public class SpawnerEnemyEndless : MonoBehaviour{	

	/// <summary>
	/// Per-entry spawn settings. Frame values count FixedUpdate steps, not seconds.
	/// </summary>
	[System.Serializable]
	/// <summary>
	/// キャラクターの詳細情報、出現するキャラクターの数や、ステージ開始何秒後から出現するか？　とかのデータ
	/// </summary>
	public class enemiesStatus
	{
		//データを修正するときにセットするSpawnMode可能ならGImmickに統一したい。
		public SpawnMode SpawnMode;

		//除数に関するデータ
		//5とかの数字を入れると、最初の5匹が出現して、deleteされるとdelete-5が再生成されます。
		[Range(1,500)]
		public int SpCount =1;
		/// <summary>
		/// When true, Spawner never decrements SpCount, so the entry spawns without limit.
		/// </summary>
		public bool isInfiniteFlg;
	
		//ステージ開始何秒したらスポーンさせるのか
		[Range(1,50000)]
		public int SpFirstFlame =1;
		/// <summary>
		/// The repeat delay is Random.Range(Min, Min+Range) on ints, so the upper bound is
		/// excluded. For example, Min 50 and Range 20 give 50 to 69 steps. With Range 0 the delay
		/// is exactly Min.
		/// </summary>
		[Range(0,50000)]
		public int SpRebornFlameMin =0;
		[Range(0,50000)]
		public int SpRebornFlameRange =0;
		
		//出すキャラクター
		public GameObject enemyObject;
		/// <summary>
		/// Runtime state set on the first spawn. Every repeating mode schedules further spawns only
		/// after this is true.
		/// </summary>
		[HideInInspector]	public bool isFirstSapwn;
		/// <summary>
		/// Used only by Castle mode to make the entry fire once.
		/// </summary>
		[HideInInspector]	public bool isSpawnerEND;
		/// <summary>
		/// Absolute m_FlameCounter value of the next spawn, not a delay.
		/// </summary>
		[HideInInspector]	public int nextSpawnFlame;
		/// <summary>
		/// Castle modes fire once getCastleDamageRate() returns a value at or below this one.
		/// </summary>
		[Range(0.1f,1f)]
		public float SpCastleDamegeRate =1f;
		
		/// <summary>
		/// Only the gimmick modes read this. If it is null, those entries never spawn.
		/// </summary>
		public EventSwitchEnemySpawn EventSwitchEnemySpawn;
		
		/// <summary>
		/// Read only by Castle and CastleDamegeTriggerRepeat. The boss is then delayed behind the
		/// shock wave.
		/// </summary>
		public bool useShockWave = false;
		[HideInInspector]	public bool isShockWaveShot = false;
		
		
	}

	/// <summary>
	/// Values 3 and eight have no case in SpawnerCtrl, so entries set to them never spawn.
	/// </summary>
	public enum SpawnMode
	{
		Nomal = 0,
		Castle = 1,
		GimmickToutchTriggerOnce = 2,	//ギミック用 リキャストなし
		GimmickToutchTriggerRepeat = 4,	//ギミック用 リキャストあり
		CastleDamegeTriggerRepeat = 5,//城の耐久度が下がるとともに無限に出現する
		
		eight = 8,
	};

	private	    UnityEngine.GameObject p_parent;
	public	int charaSu;
	public　enemiesStatus[] m_enemies;
	/// <summary>
	/// Counts only steps where time runs and the battle is not complete, so pauses do not advance
	/// spawn timing.
	/// </summary>
	public 	int						m_FlameCounter=0;
	
	
	//キャラを停止させ、外部に飛ばす時にしようする波動の初期化処理に使用するフラグ。
	//FixedUpdateは時間間隔不定のためOnTriggerとフレーム誤差で無限ループするので排除
	private	bool					isShockWaveShotFlg					;
	/// <summary>
	/// Polled each step by the castle modes. It is looked up by object name in Start.
	/// </summary>
	private CastleEnemyCtrlEndless		m_CastleEnemyCtrl					;
	private GameObject[]				supporters							;
	/// <summary>
	/// Base push given to every supporter. The unscaled value is also passed to ReciveShockWave.
	/// </summary>
	private Vector2						m_AddforceShockWave	=			 new  Vector2(250,250)	;
	private Vector2						m_AddforceShockWaveTmp	=		 Vector2.one	;
	/// <summary>
	/// Overwritten each step a castle-mode entry is checked, so a value set by CastleDamageCatch
	/// lasts only until then.
	/// </summary>
	private float						m_CastleDamegeRate = 1;
	public	GameObject[]			ShockWaveEffects;	
	/// <summary>
	/// Holds castle entries waiting for DispBoss, in the order their shock waves were triggered.
	/// </summary>
	private System.Collections.Generic.Queue<enemiesStatus> m_Boss = new System.Collections.Generic.Queue<enemiesStatus>();		
	

	void Start () {
		m_FlameCounter			=	0;
		// All spawned enemies and attack areas are parented here, and their scale is multiplied by
		// its x scale.
		p_parent				=	UnityEngine.GameObject.Find ("BaseUI") ;
		m_CastleEnemyCtrl		=	GameObject.Find ("CastleEnemy").GetComponent<CastleEnemyCtrlEndless>();
		
    	// Effects start hidden. ShockWave is what shows them.
    	foreach(GameObject effect in ShockWaveEffects){
    		if(effect == null){continue;}
    		effect.SetActive(false);
    	}
	
	}
	
	void FixedUpdate(){
		
		// Force is applied once, in a physics step, then the flag is cleared so it is never
		// applied every step.
		if(isShockWaveShotFlg){
			supporters= GameObject.FindGameObjectsWithTag("supporter");	
			
			//サポーターすべてに力を与える。
			float 	mass = 1f;
			// Supporters are fetched by tag at the moment of the push, so ones spawned after it
			// are not affected.
			foreach(GameObject _supporter in supporters ){
				mass = 1f;
				m_AddforceShockWaveTmp	=   m_AddforceShockWave;
				
					
				// Bodies heavier than 1 get force scaled by mass*1.2, so mass 2 receives
				// (600,600).
				if(_supporter.rigidbody2D != null && _supporter.rigidbody2D.mass > 1){
					// With mass 2 the factor is 2.4, so the force becomes (600,600).
					mass = _supporter.rigidbody2D.mass*1.2f;
					m_AddforceShockWaveTmp	=   m_AddforceShockWave * mass;
				}
				if(_supporter.rigidbody2D != null) _supporter.rigidbody2D.AddForce(m_AddforceShockWaveTmp);
				_supporter.SendMessage("ReciveShockWave" ,m_AddforceShockWave,SendMessageOptions.DontRequireReceiver);
			}
			isShockWaveShotFlg = false;
		}
		
		//wavemanagerのフレームカウンターが動いているときは
		//生成の処理がなんたらかんたら
		if(Time.timeScale > 0 && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			// SpawnerCtrl runs before the increment, so on the first step it sees counter 0.
			SpawnerCtrl();
			m_FlameCounter ++;
		}
	}
	

	/// <summary>
	/// フレームカウンターを考慮したスポーン処理の本体
	/// </summary>
	private void SpawnerCtrl(){
		
		foreach (enemiesStatus  _obj in m_enemies)
		{
			switch(_obj.SpawnMode)
			{
				case SpawnMode.Nomal:			
					// The counter starts at 0, so this matches on counter value SpFirstFlame-1.
					if(_obj.SpFirstFlame == m_FlameCounter+1){
						// For example, SpFirstFlame 100, Min 50 and Range 20 spawn at counter 99
						// and then at a value from 150 to 169.
						Spawner(_obj);
						_obj.isFirstSapwn = true;
						
						//次にスポーンする位置を決める、early==最初に出す出すフレーム　rebornYEAR=再出現の時間
						int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
						_obj.nextSpawnFlame = (_obj.SpFirstFlame + rebornYEAR);
				
					}
					//もしも、最初にスポーンされていて、現在のフレームが次のスポーンフレームならnext
					if(_obj.isFirstSapwn && _obj.nextSpawnFlame == m_FlameCounter){
						Spawner(_obj);
						//次スポーンするための演算
						int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
						_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);	
					}
				break;
			
				case SpawnMode.Castle:
					//姫騎士の現在のHPを確認
					m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate();
					//姫騎士の現在のHPの割合が、設定した割合以下なら
					if(m_CastleDamegeRate <= _obj.SpCastleDamegeRate && !_obj.isSpawnerEND){
						// One-shot: isSpawnerEND stops this entry from firing again.
						_obj.isSpawnerEND = true;
						// With a shock wave, the enemy is not spawned here; DispBoss spawns it
						// 1.5 s later.
						if( _obj.useShockWave && !_obj.isShockWaveShot){
							// isShockWaveShot keeps a second shock wave from starting for the same
							// entry.
							_obj.isShockWaveShot = true;
							ShockWave();
							m_Boss.Enqueue(_obj);
						}
						else{
							Spawner(_obj);						
						}
					}
				break;
				case SpawnMode.CastleDamegeTriggerRepeat:
					//姫騎士の現在のHPを確認
					m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate();
					//姫騎士の現在のHPの割合が、設定した割合以下なら
					if(m_CastleDamegeRate <= _obj.SpCastleDamegeRate && !_obj.isFirstSapwn){
						// Entering here only once keeps the shock wave and the first spawn from
						// repeating. Later spawns come only from the timer branch below.
						_obj.isFirstSapwn = true;
						int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
						_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);
						if( _obj.useShockWave && !_obj.isShockWaveShot){
							_obj.isShockWaveShot = true;
							ShockWave();
							m_Boss.Enqueue(_obj);
						}
						else{
							Spawner(_obj);						
						}
					}
					// Repeats on a timer once the HP threshold has been crossed, even if the
					// castle heals.
					if(_obj.isFirstSapwn && _obj.nextSpawnFlame <= m_FlameCounter){
						Spawner(_obj);
						//次スポーンするための演算
						int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
						_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);
					}
				
				break;
				
				case SpawnMode.GimmickToutchTriggerOnce:
				
					if(_obj.EventSwitchEnemySpawn != null){
						// After the first touch, repeats run on the timer with an exact-step match
						// and no longer need a touch.
						if(_obj.EventSwitchEnemySpawn.isTargetTouch() && !_obj.isFirstSapwn){
							Spawner(_obj);
							_obj.isFirstSapwn = true;
						
							//次にスポーンする位置を決める、early==最初に出す出すフレーム　rebornYEAR=再出現の時間
							int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
							_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);
						}					
						//もしも、最初にスポーンされていて、現在のフレームが次のスポーンフレームならnext
						if(_obj.isFirstSapwn && _obj.nextSpawnFlame == m_FlameCounter){
							Spawner(_obj);
							//次スポーンするための演算
							int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
							_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);	
						}						
					
					}			
				break;
				case SpawnMode.GimmickToutchTriggerRepeat:
					
					if(_obj.EventSwitchEnemySpawn != null){
						if(_obj.EventSwitchEnemySpawn.isTargetTouch() && !_obj.isFirstSapwn){
							Spawner(_obj);
							_obj.isFirstSapwn = true;
						
							//次にスポーンする位置を決める、early==最初に出す出すフレーム　rebornYEAR=再出現の時間
							int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
							_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);
						}
						
						//もしも、最初にスポーンされていて、現在のフレームが次のスポーンフレームならnext
						if(_obj.isFirstSapwn && _obj.nextSpawnFlame <= m_FlameCounter && _obj.EventSwitchEnemySpawn.isTargetTouch()){
							Spawner(_obj);
							//次スポーンするための演算
							int rebornYEAR	 = UnityEngine.Random.Range(_obj.SpRebornFlameMin,_obj.SpRebornFlameMin+_obj.SpRebornFlameRange);
							_obj.nextSpawnFlame = (m_FlameCounter + rebornYEAR);	
						}						 
					}
				break;	
			}
		}
	}


	/// <summary>
	/// 実際に敵をスポーンさせる処理
	/// isInfiniteFlgがtrueなら無限スポーン
	/// </summary>
	private void Spawner(enemiesStatus obj){
		//キャラクターの出現数を踏まえて、生成するか否かを考える
		if(MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy >= (MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountMax -10)){return;}
				
		//スポーンカウンタが残っているか無限フラグが立っていればスポーンさせる
		if(obj.SpCount > 0  || obj.isInfiniteFlg){
			//敵の生成とキャラの親GameObject減る範囲を作る奴
			GameObject _obj = (GameObject)UnityEngine.Object.Instantiate(obj.enemyObject, transform.position, transform.rotation);
			// charaSu is appended to the name and is raised after each spawn.
			GameObject	CharaAttackErea = new GameObject(_obj.name+"AttackErea"+charaSu);
			
			//２つのオブジェクトの親情報を設定する
			_obj.transform.parent = p_parent.transform;
			CharaAttackErea.transform.parent = p_parent.transform;
			
			//スケールとポジションとまーいろいろセットする
			CharaAttackErea.transform.localScale = Vector3.one;
			Vector3 _objPosition = _obj.transform.position;
			// Random depth from -6 to -2 spreads overlapping sprites.
			_objPosition.z = UnityEngine.Random.Range(1f,3f)*-2f;
			_obj.transform.position = _objPosition;
			_obj.transform.localScale	*= 	p_parent.transform.localScale.x;
			CharaAttackErea.transform.localScale *= p_parent.transform.localScale.x;
			
			//AttackEreaに攻撃のためのコライダーとかコンポーネント情報を付け足す
			CharaAttackErea.AddComponent<BoxCollider2D>();
			// The attack area and the enemy are linked both ways, which is why the enemy prefab
			// must carry a CharaController.
			CharaAttackErea.AddComponent<CharaAttackController>();
			
			//AttackEreaにアタッチされているスクリプトに、キャラスクリプトをアタッチされなおす
			CharaAttackErea.GetComponent<CharaAttackController>().m_baseObject = _obj;
			_obj.GetComponent<CharaController>().AttackEreaObject = CharaAttackErea;
			
			//カウンターを１足して
			charaSu ++;
			//キャラクター生成の合計値を一つ足す
			MonoSingleton<GlobalDataManager>.Instance.g_CharaApperCountEnemy ++;
			//無限フラグが立ってないならカウンターを一つ減らしトク
			if(!obj.isInfiniteFlg){
				// Counts down only after a real spawn, so capped calls do not use up SpCount.
				obj.SpCount --;
			}
		}
	}
	
	
	private void ShockWave(){
		MonoSingleton<SoundManager>.Instance.StopBGM();
		string BGM_Name = GlobalDataManager.BGM_GlobalName[GlobalDataManager.BGMLIST.BattleMainRockBGM] ;
		MonoSingleton<SoundManager>.Instance.PlayBGM_Direct(BGM_Name);	
		
    	foreach(GameObject effect in ShockWaveEffects){
    		if(effect == null){continue;}
    		effect.SetActive(true);
    	}
		
		// The push lands 0.3 s after the effects, and the boss appears at 1.5 s.
		Invoke("ShockWaveShotFlgOn" , 0.3f);
		// Each call schedules one DispBoss, and each DispBoss dequeues one entry, so a call and
		// its dequeue stay paired.
		Invoke("DispBoss" , 1.5f);
	}  
	
	private void ShockWaveShotFlgOn(){
		isShockWaveShotFlg = true;
	}

	private void DispBoss(){
		Spawner(m_Boss.Dequeue());
	}
	
	
	public void CastleDamageCatch(float damegeRate){
		m_CastleDamegeRate = damegeRate;
	}	
	
}
