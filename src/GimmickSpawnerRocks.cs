/*
 * Spawns rock prefabs at this object's position and parents them under the "BaseUI" object. Timing
 * comes from a frame counter that FixedUpdate advances only while time runs and the battle isn't
 * complete. Each rocksStatus entry in m_rocksSettings keeps its own schedule: SpawnerCtrl checks
 * every entry on each step against its mode, calls Spawner when one is due, and picks the next
 * frame as a random delay between SpRebornFlameMin and SpRebornFlameMin + SpRebornFlameRange.
 * Spawner keeps to the SpCount budget unless isInfiniteFlg is set. The two switch modes depend on
 * ReciveSwitchStatus, which sets the shared switch flag.
 */
using UnityEngine;
public class GimmickSpawnerRocks : MonoBehaviour
{
		public enum SpawnMode{

			/// <summary>
			/// 最初のタイミングにて生成し、指定時間の経過にて繰り返し。
			/// </summary>
			Nomal,
			/// <summary>
			/// Spawns when the switch reports a touch, then repeats on the reborn delay only on
			/// steps where the switch still reports a touch.
			/// </summary>
			GimmickToutchTriggerRepeat,
			/// <summary>
			/// Spawns once the castle damage rate falls to SpCastleDamegeRate, then keeps spawning
			/// on the reborn delay whatever the rate does.
			/// </summary>
			CastleDamegeTriggerRepeat,

			/// <summary>
			/// While the switch flag is on, spawns at once and then repeats on the reborn delay;
			/// isFirstSapwn is never cleared for this mode, so only the first ON spawns at once.
			/// </summary>
			GimmickSwicthMode,
			/// <summary>
			/// Like GimmickSwicthMode, but each switch message clears isFirstSapwn, and the first
			/// spawn after that refills SpCount from SpCountInit.
			/// </summary>
			GimmickSwicthRepeatMode
		};

		/// <summary>
		/// 岩系のステータス
		/// </summary>
		[System.Serializable]
		public class rocksStatus{
						public SpawnMode SpawnMode;
						/// <summary>
						/// When true, Spawner ignores SpCount and never decrements it.
						/// </summary>
						public bool isInfiniteFlg;
						/// <summary>
						/// 岩を設置する個数 0だと使用不可
						/// </summary>
						[Range(1, 100)]
            			public int SpCount=1;
						/// <summary>
						/// Copy of SpCount taken in Start; GimmickSwicthRepeatMode restores SpCount
						/// from it each time it is rearmed.
						/// </summary>
						[HideInInspector]
            			public int SpCountInit=1;
						/// <summary>
						/// 最初の生成タイミング範囲
						/// </summary>
						[Range(1, 10000)]
            			public int SpFirstFlame = 1;
            			/// <summary>
            			/// 生成再利用フレーム数最小
            			/// </summary>
            			[Range(1, 10000)]
            			public int SpRebornFlameMin =1;
						/// <summary>
						/// 再利用フレーム数の範囲
						/// </summary>
						[Range(0, 10000)]
						public int SpRebornFlameRange;
						public GameObject rocksObjectPrefabs;//岩プレハブ
						/// <summary>
						/// Set after an entry's first spawn; every mode's repeat branch requires
						/// it.
						/// </summary>
						[HideInInspector]
						public bool isFirstSapwn=false;
						[HideInInspector]
						public bool isSpawnerEND = false;	
						/// <summary>
						/// Absolute m_FlameCounter value at which the next repeat spawn is due.
						/// </summary>
						[HideInInspector]
						public int nextSpawnFlame = 0;	
						/// <summary>
						/// HPがこの割合まで削られると生成する。
						/// </summary>
						[Range(0.1f,1f)]
						public float SpCastleDamegeRate=1f;
						/// <summary>
						/// ギミックボタンスクリプトでスポーナーにスイッチON OFFを送る。
						/// </summary>
						public EventSwitchEnemySpawn EventSwitchEnemySpawn=null;
						/// <summary>
						/// When true, Spawner pushes each new rock with a force of (m_ShotPowerX,
						/// m_ShotPowerY).
						/// </summary>
						public bool isShotModeFlg = false;
						/// <summary>
						/// X軸のショットパワー
						/// </summary>
						[Range(0f, 50000f)]
						public float m_ShotPowerX;	
						/// <summary>
						/// Y軸のショットパワー
						/// </summary>
						[Range(-50000f, 50000f)]
						public float m_ShotPowerY;							
		}
		public rocksStatus[] m_rocksSettings;		
    	/// <summary>
    	/// Counts the FixedUpdate steps that run the spawner, starting at 0 in Start; all spawn
    	/// frames are compared against it.
    	/// </summary>
    	public int m_FlameCounter = 0;
		private CastleEnemyCtrl m_CastleEnemyCtrl;
		private GameObject p_parent_BaseUI;
		private bool m_isGimmickSwicthON;

		/// <summary>
		/// Last rate read from CastleEnemyCtrl in the castle-damage mode or passed to
		/// CastleDamageCatch.
		/// </summary>
		private float m_CastleDamegeRate = 1f;

		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start(){
			// Both objects are looked up by name, so the scene must contain a "BaseUI" and a
			// "CastleEnemy" with CastleEnemyCtrl.
			p_parent_BaseUI=GameObject.Find("BaseUI");
			this.m_CastleEnemyCtrl = GameObject.Find("CastleEnemy").GetComponent<CastleEnemyCtrl>();
			this.m_FlameCounter = 0;
			foreach(rocksStatus obj in this.m_rocksSettings){
				obj.SpCountInit = obj.SpCount;
			}
		}

		void FixedUpdate(){
			// A pause (timeScale 0) or a finished battle stops both spawning and the counter, so
			// schedules count only running steps.
			if(Time.timeScale > 0.0f && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
				this.SpawnerCtrl ();
				this.m_FlameCounter++;
			}
		}
    
    	private void SpawnerCtrl() {

			foreach (rocksStatus obj in this.m_rocksSettings) {

				switch (obj.SpawnMode) {

					case SpawnMode.Nomal:

						// Fires when the counter is one less than SpFirstFlame; for example,
						// SpFirstFlame 1 spawns on the very first step, at counter 0.
						if (obj.SpFirstFlame == (m_FlameCounter + 1)) {

							this.Spawner (obj);
							obj.isFirstSapwn = true;
							// Integer Random.Range excludes its upper bound, hence the +1: Min 60
							// and Range 30 give a delay of 60 to 90 frames.
							int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
							// The delay is added to SpFirstFlame rather than to the counter:
							// SpFirstFlame 10 spawns at counter 9, and a delay of 60 schedules the
							// repeat at counter 70.
							obj.nextSpawnFlame = obj.SpFirstFlame + reserveFrame;

						}

						//すでに最初の呼び出しがされている
						if (obj.isFirstSapwn && (obj.nextSpawnFlame == m_FlameCounter)) {

							// Repeats need an exact match, and each new schedule is relative to
							// the current counter.
							this.Spawner (obj);
							int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
							obj.nextSpawnFlame = m_FlameCounter + reserveFrame; 

						}					
		
						break;

					case SpawnMode.CastleDamegeTriggerRepeat:

						//キャッスルダメージが指定よりも下回っているときに一回のみ発動
						m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate ();					
						// Requiring !isFirstSapwn keeps a rate that stays below the limit from
						// retriggering the first spawn; later repeats don't check the rate.
						if (m_CastleDamegeRate <= obj.SpCastleDamegeRate && !obj.isFirstSapwn) {		
							
							//最初の岩を出す
							obj.isFirstSapwn = true;	
							this.Spawner (obj);
							int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
							obj.nextSpawnFlame = m_FlameCounter + reserveFrame;

						}

						//最初の岩生成後 再度生成
						if (obj.isFirstSapwn && obj.nextSpawnFlame <= m_FlameCounter) {
							
							this.Spawner (obj);
							//再利用フレームを設定しなおす
							int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
							obj.nextSpawnFlame = m_FlameCounter + reserveFrame;
							
						}						
						break;


					//スイッチがタッチされたらインスタンスが生成される
					case SpawnMode.GimmickToutchTriggerRepeat:

						if (obj.EventSwitchEnemySpawn != null) {
							
							//最初の岩を出す
							if (obj.EventSwitchEnemySpawn.isTargetTouch () && !obj.isFirstSapwn) {

								this.Spawner (obj);
								obj.isFirstSapwn = true;
								int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
								obj.nextSpawnFlame = this.m_FlameCounter + reserveFrame;

							}

							//最初の岩生成後 再度生成
							if (obj.isFirstSapwn && obj.nextSpawnFlame <= m_FlameCounter 
								&& obj.EventSwitchEnemySpawn.isTargetTouch ()) {

								// A repeat needs both the delay to have passed and isTargetTouch()
								// on the same step; if no touch is reported, a due repeat waits
								// for the next one.
								this.Spawner (obj);
								//再利用フレームを設定しなおす
								int rebornSwitchFlame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
								obj.nextSpawnFlame = this.m_FlameCounter + rebornSwitchFlame;
							}

						}
						break;


					case SpawnMode.GimmickSwicthMode:
						if(m_isGimmickSwicthON){
							if (!obj.isFirstSapwn) {
								
								this.Spawner (obj);
								obj.isFirstSapwn = true;
								// The current counter is already inside reserveFrame, so the next
								// spawn lands at counter + SpFirstFlame + delay: counter 200,
								// SpFirstFlame 10 and delay 60 give 270.
								int reserveFrame = Random.Range(obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1)+this.m_FlameCounter;
								obj.nextSpawnFlame = obj.SpFirstFlame + reserveFrame;
								
							}
							
							//すでに最初の呼び出しがされている
							if (obj.isFirstSapwn && (obj.nextSpawnFlame == m_FlameCounter)) {
								
								this.Spawner (obj);
								int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
								obj.nextSpawnFlame = m_FlameCounter + reserveFrame; 
								
							}							
						}


						break;
					case SpawnMode.GimmickSwicthRepeatMode:


						// While the switch is off, nothing in this mode runs, so scheduled repeats
						// are held back; each switch message starts the mode over.
						if(m_isGimmickSwicthON){
							if (!obj.isFirstSapwn) {

								//出現すると数を数え場に出ている岩を数える為　一度セットしなおす
								obj.SpCount = obj.SpCountInit;
								this.Spawner (obj);
								obj.isFirstSapwn = true;
								int reserveFrame = Random.Range(obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1)+this.m_FlameCounter;
								obj.nextSpawnFlame = obj.SpFirstFlame + reserveFrame;
								
							}
							
							//すでに最初の呼び出しがされている
							if (obj.isFirstSapwn && (obj.nextSpawnFlame == m_FlameCounter)) {
								
								this.Spawner (obj);
								int reserveFrame = Random.Range (obj.SpRebornFlameMin, obj.SpRebornFlameMin + obj.SpRebornFlameRange + 1);
								obj.nextSpawnFlame = m_FlameCounter + reserveFrame; 
								
							}							
						}

						break;

					}
				} 
		}

		//Gimmickオブジェクトを生成
		private void Spawner(rocksStatus obj){

			//残り数が存在 もしくは無限をtrueに
			if (obj.SpCount > 0 || obj.isInfiniteFlg) {

				//オブジェクトを生成
				GameObject instanceObj = (GameObject)Instantiate (obj.rocksObjectPrefabs, this.transform.position, 
				                    this.transform.rotation);
				//座標を変更
				instanceObj.transform.parent = p_parent_BaseUI.transform; 

				//生成名を定義
				instanceObj.name = obj.rocksObjectPrefabs.name;

				//射出モードの場合
				if (obj.isShotModeFlg) {
					// The force is applied once, at spawn, to the new object's Rigidbody2D.
					instanceObj.rigidbody2D.AddForce (new Vector2 (obj.m_ShotPowerX, obj.m_ShotPowerY));
				}

				//有限ならカウントマイナス
				if (!obj.isInfiniteFlg) {
					// Once SpCount reaches 0, later calls create nothing unless
					// GimmickSwicthRepeatMode restores it.
					obj.SpCount--;
				}				
			}
		}



		/// <summary>
		/// Stores a rate passed in from outside; the castle-damage mode overwrites this field from
		/// CastleEnemyCtrl on each step before it compares it.
		/// </summary>
		public void CastleDamageCatch(float damegeRate){
			m_CastleDamegeRate = damegeRate;
		}


		/// <summary>
		/// Receives the switch state by SendMessage from GimmickSwitchContoller; it gates the two
		/// switch modes and starts GimmickSwicthRepeatMode again.
		/// </summary>
		public void ReciveSwitchStatus(bool OnOff){
						this.m_isGimmickSwicthON = OnOff;
						foreach(rocksStatus obj in this.m_rocksSettings){
							// An OFF message clears the flag too, so after rearming, the immediate
							// spawn waits for the next ON step.
							if(obj.SpawnMode == SpawnMode.GimmickSwicthRepeatMode) obj.isFirstSapwn = false;
						}
		}


}
