/*
 * Runs the enemy castle in endless mode: it keeps the score and reacts to hits. Start fills HP and
 * resets the shared endless score to 0. FixedUpdate then raises that score on a fixed-step cadence
 * until the battle is marked complete. ReceiveDamage lowers HP and flashes and shakes the castle.
 * The first time HP reaches zero it sets the complete and win flags, moves and zooms the camera,
 * halves time, starts repeated hit effects and opens the result popup.
 */
using UnityEngine;
using System.Collections;

public class CastleEnemyCtrlEndless : MonoBehaviour {
	//HPバーに関係することすべてのもの
	public float posX_Margine;
	public float posY_Margine;

	//自分のHPです。
	//コイツを変数を操作してあげると、それにあわせてHPバーの値がへっていきます。
	[Range(500,9999999)]//シリアライズ
	public int		m_CastleHP_Max;
	public int		m_CastleHP_Now;
	
	public GameObject	m_parentObject;
	public CastleLife	m_CastleLife;	
	private GameObject		m_Panel;  // パネルの Transform を取得
	private Camera		m_UICamera;	
	private SceneManager m_SceneManager;
	public 	GameObject	m_CameraPosObject;
	Hashtable m_parameters;
	Vector3 m_pos;
	public	UILabel	m_ScoreLabel;
	
	public int m_WaitCountNow;
	public int m_WaitCountMax;
		
	
	private bool m_isInitPos = true;
	

	void Start () {
		//UIのアレを見つける
        m_UICamera = NGUITools.FindCameraForLayer( LayerMask.NameToLayer( "UICamera" ) );   // UI カメラを取得
		m_SceneManager= GameObject.Find ("SceneManager").GetComponent<SceneManager>();
		m_Panel = GameObject.Find ("Panel") ;  // パネルの Transform を取得
		gameObject.transform.localPosition = Vector3.zero;
		
		
		m_CastleHP_Now = m_CastleHP_Max;
		m_CastleLife.SetCastleLife(m_CastleHP_Max,m_CastleHP_Max);
		
		m_parameters = new Hashtable();
		MonoSingleton<GlobalDataManager>.Instance.g_ScoreEndless =0;
	}
	
	
	void  FixedUpdate (){
		if(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){return ;}
		// The counter runs from 0 up to Max+1 before this branch fires, so one point takes Max+2
		// fixed steps; with Max 2 that is 4 steps. The label shows the value from before the
		// increment.
		if(m_WaitCountNow > m_WaitCountMax){
			m_ScoreLabel.text = "Score:"+(int)MonoSingleton<GlobalDataManager>.Instance.g_ScoreEndless;
			MonoSingleton<GlobalDataManager>.Instance.g_ScoreEndless++;
			m_WaitCountNow = 0;
		}
		else{
			m_WaitCountNow++;		
		}		
	}
	
	//攻撃を受けた時のメッセージです
	public void ReceiveDamage( GlobalDataManager.AttackParam AttackParam ){
		//戦闘が終わっていない時は音をならす
		if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			MonoSingleton<SoundManager>.Instance.PlaySE(8);
		}
		//HPを減らす
		if(m_CastleHP_Now > 0){
			m_CastleHP_Now -= (int)AttackParam.AttackPoint;
		}
		
		//城が破壊された時は、戦闘終了のフラグを出す
		//戦闘終了のフラグは、スーって時間をかけて倒すと複数回いっちゃうので一回だけいくようにする
		//フラグが立ってない時は実行する
		if(m_CastleHP_Now <= 0 && !MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){			
			m_CastleHP_Now = 0;
			//フラグを立てて戦闘終了にする
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg= true;
			CameraCtrl();
			// Invoke runs on scaled time, so at 0.5 the 2-second result delay takes about 4 real
			// seconds.
			Time.timeScale = 0.5f;
			breokenEffects();
			Invoke("DispSceneBattleEnd",2f);
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg = true;
		}
		
		// A new shake starts only after initPosition has put the castle back, so overlapping
		// shakes cannot drift its x position.
		if(m_isInitPos  == true ){			
			iTween.ColorFrom(gameObject, Color.red, 0);
			Invoke("resetColor",0.2f);
			m_parameters.Clear();
			m_parameters.Add("x", 0.2);
			m_parameters.Add("y", 0);
			m_parameters.Add("time", 0.3);
			m_parameters.Add("islocal", true);
			iTween.ShakePosition(gameObject, m_parameters);
			
			//数秒後にポジションを修正する
			Invoke("initPosition",0.31f);
			
			m_isInitPos = false;
		}

		
		//姫のHPを少しずつ減らす処理
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now,m_CastleHP_Max);
	}
	
	//カメラの動きとか諸々
	private void CameraCtrl(){
		GameObject _cameraObject = Camera.main.gameObject;
		float _camera_z = _cameraObject.transform.position.z;
		Vector3 _posTmp = m_CameraPosObject.transform.position;
		_posTmp.z = _camera_z;
		//移動
		iTween.MoveTo(_cameraObject, _posTmp, 2);
		//ズーム
		float _camrea_size= Camera.main.orthographicSize;
		// iTween calls UpdateHandler on every step with a size going from the current orthographic
		// size to 6.5 over 2 seconds.
		iTween.ValueTo(gameObject, iTween.Hash("from",_camrea_size, "to",6.5f, "time",2f, "onupdate","UpdateHandler"));
	}
	private void UpdateHandler(float value){
		Camera.main.orthographicSize = value;
	}	
	
	
	//一定時間時に呼ばれる　敵が倒された時のみリザルト画面を表示
	private void DispSceneBattleEnd(){
		m_SceneManager.ShowPopupSceneAdd("SceneBattleResult");			
	}
	
	private void resetColor(){
		renderer.material.color = Color.white;
	}
	
	private void initPosition(){
		Vector3 _pos = transform.localPosition;
		_pos.x = 0;
		gameObject.transform.localPosition = _pos; 
		
		//リセットした瞬間にすぐflyby使うと値がおかしくなるので、フラグを立てて初期化されたことを明示する
		m_isInitPos = true;
	}
	
	
	private void breokenEffects(){
		// Starts CreateEffects at once and repeats it every 0.1 seconds.
		InvokeRepeating("CreateEffects" , 0.0f , 0.1f); 
	}
	
	
	private void CreateEffects(){
		
		
		// Each burst lands within ±3 units of the parent on x and y, in front at z -1. m_pos is
		// then reused as the 1.5 scale, and the burst is destroyed after 0.7 seconds.
		m_pos.x = m_parentObject.transform.position.x + Random.Range(-3f , 3f);	
		m_pos.y = m_parentObject.transform.position.y + Random.Range(-3f , 3f);
		m_pos.z = -1f;
		GameObject hit =(GameObject)Instantiate(Resources.Load<GameObject>("2D_Hit_05"),m_pos , transform.rotation);//プレハブからヒットエフェクトを生成
		hit.transform.parent = m_parentObject.transform;	
		m_pos.x = 1.5f;	
		m_pos.y = 1.5f;						
		m_pos.z = 1f;
		hit.transform.localScale = m_pos;
		Destroy (hit , 0.7f );//エフェクトを消す 
		
	}
	

	public float getCastleDamageRate(){
		// Both values are cast to float first so the division is not truncated; 250 of 1000 gives
		// 0.25.
		float 	_rate = (float)m_CastleHP_Now  / (float)m_CastleHP_Max;
		return 	_rate;
	}

}
