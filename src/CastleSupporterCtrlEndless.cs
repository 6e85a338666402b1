/*
 * Runs the player-side castle in endless mode. Init derives max HP from two saved upgrade values
 * and fills the life bar. Every hit plays a sound unless the battle is over, flashes the castle
 * red, lowers HP and shakes the castle. The first drop to zero marks the battle complete with the
 * win flag false, moves and zooms the camera, halves time, starts hit effects and opens the result
 * popup after 3 seconds. setCastleContinueMode stops the effects and refills HP.
 */
using UnityEngine;
using System.Collections;

public class CastleSupporterCtrlEndless : MonoBehaviour {
	//HPバーに関係することすべてのもの
	public float posX_Margine;
	public float posY_Margine;

	//自分のHPです。
	//コイツを変数を操作してあげると、それにあわせてHPバーの値がへっていきます。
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

	void Start () {
		//UIのアレを見つける
        m_UICamera = NGUITools.FindCameraForLayer( LayerMask.NameToLayer( "UICamera" ) );   // UI カメラを取得
		m_SceneManager= GameObject.Find ("SceneManager").GetComponent<SceneManager>();
		m_Panel = GameObject.Find ("Panel") ;  // パネルの Transform を取得
		gameObject.transform.localPosition = Vector3.zero;
		
		
		Init();
		m_parameters = new Hashtable();
	}
	
	private void Init(){
		// Level 3 with treasure value 4 gives 3*1000 + 4*250 = 4000 HP.
		m_CastleHP_Max = (GlobalDataManager.gSaveGameData.pwCastleHPLv)*1000 + (GlobalDataManager.gSaveGameData.treCastleHP*250);
		m_CastleHP_Now = m_CastleHP_Max;
		m_CastleLife.SetCastleLife(m_CastleHP_Max,m_CastleHP_Max);
	}
	
	//攻撃を受けた時のメッセージです
	public void ReceiveDamage( GlobalDataManager.AttackParam AttackParam ){
		//戦闘が終わっていない時は音をならす
		if(!MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleComplateFlg){
			MonoSingleton<SoundManager>.Instance.PlaySE(8);
		}
		// Unlike the enemy castle, the flash and shake are not gated here, so they restart on
		// every hit.
		iTween.ColorFrom(gameObject, Color.red, 0);
		Invoke("resetColor",0.2f);
		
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
			Time.timeScale = 0.5f;
			breokenEffects();
			Invoke("DispSceneBattleEnd",3f);
			// A false win flag marks this outcome as a loss.
			MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWinFlg = false;
		}
		//姫のHPを少しずつ減らす処理
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now,m_CastleHP_Max);
		
		
		m_parameters.Clear();
		m_parameters.Add("x", 0.2);
		m_parameters.Add("y", 0);
		m_parameters.Add("time", 0.3);
		m_parameters.Add("islocal", true);
		iTween.ShakePosition(gameObject, m_parameters);
		
		//数秒後にポジションを修正する
		Invoke("initPosition",0.31f);
	}
	
	
	private void CameraCtrl(){
		GameObject _cameraObject = Camera.main.gameObject;
		float _camera_z = _cameraObject.transform.position.z;
		Vector3 _posTmp = m_CameraPosObject.transform.position;
		_posTmp.z = _camera_z;
		//移動
		iTween.MoveTo(_cameraObject, _posTmp, 2);
		//ズーム
		float _camrea_size= Camera.main.orthographicSize;
		iTween.ValueTo(gameObject, iTween.Hash("from",_camrea_size, "to",6.5f, "time",2f, "onupdate","UpdateHandler"));
	}
	private void UpdateHandler(float value){
		Camera.main.orthographicSize = value;
	}	
	
	
	//一定時間時に呼ばれる　城が倒された時のみリザルト画面を表示
	private void DispSceneBattleEnd(){
		// The repeating effects are stopped and the position and color are restored before the
		// popup, so the castle appears at rest behind the result screen.
		CancelInvoke("CreateEffects" );
		initPosition();
		resetColor();
		m_SceneManager.ShowPopupSceneAdd("SceneBattleResult");			
	}
	
	private void resetColor(){
		renderer.material.color = Color.white;
	}
	
	private void initPosition(){
		Vector3 _pos = transform.localPosition;
		_pos.x = 0;
		gameObject.transform.localPosition = _pos; 
	}
	
	private void breokenEffects(){
		// Starts CreateEffects at once and repeats it every 0.1 seconds until DispSceneBattleEnd
		// or setCastleContinueMode cancels it.
		InvokeRepeating("CreateEffects" , 0.0f , 0.1f); 
	}
	
	private void CreateEffects(){
		
		// Bursts land within ±3 units of the parent. m_pos then doubles as the 1.5 scale, and each
		// burst is destroyed after 0.7 seconds.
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
	
	/// <summary>
	/// Refills HP through Init and then animates the bar toward full. It resets neither the
	/// battle-complete flag nor Time.timeScale.
	/// </summary>
	public void setCastleContinueMode(){
		CancelInvoke("CreateEffects" );
		initPosition();
		resetColor();
		Init();
		//姫のHPを少しずつ減らす処理
		m_CastleLife.SetCastleLifeGradually(m_CastleHP_Now,m_CastleHP_Max);		
		
	}	
}
