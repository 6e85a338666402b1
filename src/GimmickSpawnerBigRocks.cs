/*
 * Spawns falling rocks from this position from a list of per-entry settings, each driven by its
 * own SpawnMode. FixedUpdate counts physics steps while time runs and the battle is unfinished,
 * and SpawnerCtrl compares that counter with each entry's scheduled step. Spawner creates the
 * rock, links it back here and uses up the entry's count. ReciveSwitchStatus sets the switch state
 * and re-arms the switch and big-rock modes, and SpawnerBigRockstDestoryed, called from a
 * destroyed big rock, lets the next one be scheduled.
 */
using UnityEngine;

public class GimmickSpawnerBigRocks : MonoBehaviour {
	
	private GameObject p_parent_BaseUI;
	private bool isReBornSpawnerFlg;
	public float m_reSpawnerTime;
	[System.Serializable]
	public class rocksStatus
	{
		public SpawnMode SpawnMode = SpawnMode.Nomal;
		
		public bool isInfiniteFlg = false;
		
		[Range(1, 100)] public int SpCount = 1;
		[HideInInspector] public int SpCountInit = 1;
		[Range(1, 10000)] public int SpFirstFlame = 1;
		
		[Range(0, 10000)] public int SpRebornFlameRange = 0;
		[Range(1, 10000)] public int SpRebornFlameMin = 1;
		
		[Range(0.1f, 1.0f)]public float SpCastleDamegeRate = 1.0f;
		
		public GameObject rocksObjectPrefabs;
		
		[HideInInspector] public bool isFirstSapwn = false;
		[HideInInspector] public bool isSpawnerEND = false;
		[HideInInspector] public int nextSpawnFlame = 0;
		
		public EventSwitchEnemySpawn EventSwitchEnemySpawn;
		
		public bool isShotModeFlg = false;
		[Range(0, 50000)] public float m_ShotPowerX;
		[Range(-50000, 50000)] public float m_ShotPowerY;
	
	}
	
	public enum SpawnMode
	{
		Nomal=0,
		GimmickToutchTriggerRepeat=1,
		CastleDamegeTriggerRepeat=2,
		GimmickSwicthMode=3,
		GimmickBigRockMode=4,
		GimmickBigRockSwitchMode=5,
	};
	
	public GimmickSwitchContoller m_ParentSwitchObject;
	
	public rocksStatus[] m_rocksSettings;
	
	public int m_FlameCounter;
	
	private CastleEnemyCtrl m_CastleEnemyCtrl;
	
	private float m_CastleDamegeRate = 1;
	
	private bool m_isGimmickSwicthON = false;
	/// <summary>
	/// This flag is shared by every entry, not held per entry, so only one big-rock spawn happens
	/// per arming even with several such entries.
	/// </summary>
	private bool m_BigRockModeFirstFlg = true;
	
	void Start () {
	
		p_parent_BaseUI = GameObject.Find("BaseUI");
		
		m_CastleEnemyCtrl = GameObject.Find("CastleEnemy").GetComponent<CastleEnemyCtrl>();
		
		m_FlameCounter = 0;
		
		foreach(rocksStatus item in m_rocksSettings)
		{
			// Saves the configured count so switch mode can refill it each time the switch turns
			// on.
			item.SpCountInit = item.SpCount;
		}
		
	}
	
	void FixedUpdate () {
	
		if (Time.timeScale > 0 && !GlobalDataManager.Instance.g_BattleData.isBattleComplateFlg) {
			SpawnerCtrl ();
			m_FlameCounter++;
		}
	}
	
	private void SpawnerCtrl () {
		
		foreach(rocksStatus rock in m_rocksSettings)
		{
			switch (rock.SpawnMode)
			{
			case SpawnMode.Nomal:
				
				// The counter is only incremented after SpawnerCtrl, so an SpFirstFlame of 1
				// spawns on the first step, while the counter is still 0.
				if (rock.SpFirstFlame == m_FlameCounter+1)
				{
					Spawner(rock);
					rock.isFirstSapwn = true;
					
					// Int Random.Range excludes its upper bound, so the delay spans
					// SpRebornFlameMin to SpRebornFlameMin + SpRebornFlameRange inclusive: with 60
					// and 30, any of 60 to 90 steps.
					int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
					
					// This is counted from SpFirstFlame, one above the current counter here, so
					// the first gap is one step longer than the drawn delay.
					rock.nextSpawnFlame = rock.SpFirstFlame + rebornFrame;
				}
				
				if (rock.isFirstSapwn && rock.nextSpawnFlame == m_FlameCounter) //次の出現フレーム
				{

					Spawner(rock);
					int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);

					rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
				}
				
				break;
				
				case SpawnMode.CastleDamegeTriggerRepeat:
				// Fires once when the castle's damage rate drops to the threshold, then repeats after
				// the respawn delay.
				m_CastleDamegeRate = m_CastleEnemyCtrl.getCastleDamageRate();

				if (m_CastleDamegeRate <= rock.SpCastleDamegeRate && !rock.isFirstSapwn) {
					
					rock.isFirstSapwn = true;
					Spawner(rock);
					int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
					rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
					
				}
				
				if (rock.isFirstSapwn && rock.nextSpawnFlame <= m_FlameCounter) //次の出現フレーム
				{

					Spawner(rock);
					int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
					rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
				}
				
				break;
						
			case SpawnMode.GimmickToutchTriggerRepeat:
				
				if (rock.EventSwitchEnemySpawn != null) {
					if (rock.EventSwitchEnemySpawn.isTargetTouch() && !rock.isFirstSapwn) {
						
						Spawner(rock);
						rock.isFirstSapwn = true;
						
						int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
						rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
						
					}
					
					// The repeat also needs the target to still be touching; because the check is
					// <=, an overdue spawn fires as soon as the touch returns.
					if (rock.isFirstSapwn && rock.nextSpawnFlame <= m_FlameCounter && rock.EventSwitchEnemySpawn.isTargetTouch()) //次の出現フレーム
					{

						Spawner(rock);
						int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
						rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
					}
				}
				
				break;
				
			case SpawnMode.GimmickSwicthMode:
				if (m_isGimmickSwicthON) {
					if(!rock.isFirstSapwn)
					{
						// The count is refilled on every switch-on, since ReciveSwitchStatus
						// clears isFirstSapwn for this mode.
						rock.SpCount = rock.SpCountInit;
						Spawner(rock);
						rock.isFirstSapwn = true;
						
						// The current counter is added here and SpFirstFlame again below: at
						// counter 500 with SpFirstFlame 1 and a drawn 60, the repeat comes at step
						// 561.
						int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1) + m_FlameCounter;
						
						rock.nextSpawnFlame = rock.SpFirstFlame + rebornFrame;
					}
					
					if (rock.isFirstSapwn && rock.nextSpawnFlame == m_FlameCounter) //次の出現フレーム
					{

						Spawner(rock);
						int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
						rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
					}	
				}
				break;
				
			case SpawnMode.GimmickBigRockMode:
				
				if (m_BigRockModeFirstFlg) {
					
					Spawner(rock);
					m_BigRockModeFirstFlg = false;
				} else {
					
					// This flag is set by a destroyed big rock or a switch change; it becomes one
					// scheduled step, and the rock appears when the counter equals that step.
					if (isReBornSpawnerFlg) {
						int rebornFrame = Random.Range(rock.SpRebornFlameMin, rock.SpRebornFlameMin + rock.SpRebornFlameRange + 1);
						
						rock.nextSpawnFlame = m_FlameCounter + rebornFrame;
						isReBornSpawnerFlg = false;
					}
					
					if(rock.nextSpawnFlame == m_FlameCounter) //次の出現フレーム
					{
						Spawner(rock);
					}	
				}
				
				break;
				
			case SpawnMode.GimmickBigRockSwitchMode:
				
				if (m_BigRockModeFirstFlg && m_isGimmickSwicthON) {
					
					Spawner(rock);
					m_BigRockModeFirstFlg = false;
				}
				
				break;
				
				
			}
		}
	}
	
	private void Spawner (rocksStatus obj) {
		if (obj.SpCount > 0 || obj.isInfiniteFlg) {
			GameObject innerObj = Instantiate(obj.rocksObjectPrefabs, this.transform.position, this.transform.rotation) as GameObject;
			innerObj.transform.parent = p_parent_BaseUI.transform;
			innerObj.name = obj.rocksObjectPrefabs.name;
			// The prefab must carry GimmickRockfallBigCtrl, whose OnDestroy uses these links to
			// report back here or to the switch controller.
			innerObj.GetComponent<GimmickRockfallBigCtrl>().m_ParentSpawner = this;
			if(m_ParentSwitchObject != null) innerObj.GetComponent<GimmickRockfallBigCtrl>().m_GimmickSwitchContoller = m_ParentSwitchObject;
			
			if(obj.isShotModeFlg) innerObj.rigidbody2D.AddForce(new Vector2(obj.m_ShotPowerX,obj.m_ShotPowerY));
			
			if (!obj.isInfiniteFlg) {
				obj.SpCount--;
			}
		}
	}
	
	public void CastleDamageCatch (float damegeRate) {
		
		// In CastleDamegeTriggerRepeat this value is overwritten on each pass by the rate read
		// from CastleEnemyCtrl.
		m_CastleDamegeRate = damegeRate;
	}
	
	public void ReciveSwitchStatus (bool OnOff) {
		
		m_isGimmickSwicthON = OnOff;
		// Re-arms both big-rock modes so a switch change can produce a new first rock, and the
		// switch mode so it starts again with its count refilled.
		m_BigRockModeFirstFlg = true;
		isReBornSpawnerFlg = true;
		foreach(rocksStatus item in m_rocksSettings)
		{
			if (item.SpawnMode == SpawnMode.GimmickSwicthMode) item.isFirstSapwn = false;
		}
	}
	
	public void SpawnerBigRockstDestoryed () {
		
		// GimmickBigRockMode picks this up on the next pass to schedule the following rock.
		isReBornSpawnerFlg = true;
	}
	
}
