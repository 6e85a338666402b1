/*
 * Drives a switch gimmick. Its own SsSprite plays animations chosen by m_Mode and the on/off or
 * blue/red state, and each change sets m_TargetObjects active or inactive and sends them
 * ReciveSwitchStatus. OnTriggerStay2D calls SwitchChange when a matching object is inside and the
 * touch lock m_isTouching is open. Start saves the initial state and plays the start animation
 * through init, and ReciveReset restores that state. BlueOnOff and RedOnOff toggle once per reset,
 * and BlueOnOffRepeat stops once anything has been sent to the targets.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// 樽のスクリプという事にしているが、ただの色替えギミックスクリプト
/// </summary>
public class GimmickSwitchContoller : MonoBehaviour
{
		/// <summary>
		/// サポーターにセットしてもよい。
		/// </summary>
		public SsSprite m_GimmickSwitch_BlueToOff;
			
		/// <summary>
		/// サポーターを近づけると赤色に変化する
		/// </summary>
		public SsSprite m_GimmickSwitch_BlueToOn;

		/// <summary>
		/// ジャンプして近づくと青色に変更
		/// </summary>
		public SsSprite m_GimmickSwitch_RedToOff;

		/// <summary>
		/// サポーターを近づけると赤色アニメに変更
		/// </summary>
		public SsSprite m_GimmickSwitch_RedToOn;


		/// <summary>
		/// サポーターを遠ざけると赤色アニメに変更
		/// </summary>
		public SsSprite m_GimmickSwitch_BlueToRed;
		
		/// <summary>
		/// サポーターを近づけると赤色アニメに変更
		/// </summary>
		public SsSprite m_GimmickSwitch_RedToBlue;


		/// <summary>
		/// Looked up by name in Start; ChangeAnime loads every animation from it by name.
		/// </summary>
		private SsAssetDatabase _ssDatabase = null;

		public enum SwitchMode{
			BlueOnOff,		//　OFFに戻るのは　キャラだけ
			RedOnOff,		//  OFFに戻るのは　キャラだけ
			BlueRed,		//  キャラをサポーターと認識　
			BlueOnOffRepeat
		};
		public SwitchMode m_Mode = SwitchMode.BlueOnOff;

		/// <summary>
		/// 今のススイッチの状態　RedOnOff BlueOnOffで使用
		/// </summary>
		public bool m_isSwitchON = false;
		/// <summary>
		/// Copy of m_isSwitchON taken in Start and restored by ReciveReset.
		/// </summary>
		public bool m_isInitSwitchON = false;

		/// <summary>
		/// In BlueRed this is set from the tag of the object inside the trigger: true for
		/// supporters and cannonballs, false for anything else.
		/// </summary>
		public bool m_isBlueActive=true;

		public bool m_isTouching=false;

		//青に帰ったしゅんかんにBGMが変わる
		public bool m_useMysterySound=false;
		private string m_CurrentBGM = "";		

		/// <summary>
		/// Counts the SwitchChange calls that got past their mode's early return; BlueOnOff and
		/// RedOnOff refuse to toggle once it is above zero.
		/// </summary>
		int m_SwitchChangeCallTimes=0;

		/// <summary>
		/// Set by setObjectsActiveMode, which init can already reach in Start; it blocks
		/// BlueOnOffRepeat until ReciveReset clears it.
		/// </summary>
		bool m_isSwicthSending = false;

		private string m_TagSupporter = "supporter";
		private string m_TagEnemy = "enemy";
		private string m_TagCannonball = "CannonBall";
		
		void OnTriggerStay2D(Collider2D col)
		{
			// Any tagged object sets the colour flag, but only supporters, cannonballs and enemies
			// go on to call SwitchChange.
			if (m_Mode == SwitchMode.BlueRed) {
				if (col.gameObject.tag == m_TagSupporter ||col.gameObject.tag == m_TagCannonball) {
					m_isBlueActive = true;
				} else {
					m_isBlueActive = false;
				}

				// m_isTouching stops the switch firing again every frame while something stays
				// inside; it is cleared when that leaves.
				if (col.gameObject.tag == m_TagSupporter ||col.gameObject.tag == m_TagCannonball || col.gameObject.tag == m_TagEnemy) {
					if (!m_isTouching) {
						SwitchChange (m_isBlueActive);
					}
				}
			} else {

				//サポーターが近づけたらブルー
				if (col.gameObject.tag == m_TagSupporter || col.gameObject.tag == m_TagCannonball) {
					// Other modes react only to supporters and cannonballs; they ignore the flag
					// passed in.
					if(!m_isTouching){
						SwitchChange(m_isBlueActive);
					}

				}
			}
		}
		void OnTriggerExit2D(Collider2D col)
		{
			// Whatever can set the touch lock clears it when it leaves, so the switch is ready again.
			if (col.gameObject.tag == m_TagSupporter || col.gameObject.tag == m_TagCannonball || col.gameObject.tag == m_TagEnemy) {
				m_isTouching = false;
			}
		}

		void Start ()
		{
			// The field is replaced by the SsSprite on this object, which is the only player used;
			// the other five sprite fields supply only animation names through their object names.
			m_GimmickSwitch_BlueToOff = gameObject.GetComponent<SsSprite>();

			//ss6プレイヤーを操作するライブラリ
			_ssDatabase = GameObject.Find ("SpriteStudioDatabase").GetComponent<SsAssetDatabase> ();

			if(m_GimmickSwitch_BlueToOff){
				m_GimmickSwitch_BlueToOff.AnimationFinished = Callback_AnimationFinished;

				/*\
					再生回数 
					0:無限
					1:ループ&ワンショット
					2～:アニメ設定通り
				\*/ 
				m_GimmickSwitch_BlueToOff.PlayCount = 1;

				//速度
				m_GimmickSwitch_BlueToOff.Speed = 1f;
			}else{
				Debug.LogError("SsSprite Not Found. " + this.gameObject.name);
			}	

			//初期状態を保存
			m_isInitSwitchON = m_isSwitchON;
			init(m_isBlueActive);				

			//Gimmick起動時に指定のオブジェクトを消す
			if (TargetObjInitNoActive) {
				// This runs after init, so hiding the targets overrides whatever state init gave
				// them.
				foreach (GameObject m in m_TargetObjects) {
					if(m!=null){
					      m.SetActive(false);
						}
				}
			}
		}
		
		/// <summary>
		/// ギミック初期状態の時の動き
		/// </summary>
		private void init(bool isSupporter){
			switch (m_Mode) {													
			case SwitchMode.BlueOnOff:
			case SwitchMode.BlueOnOffRepeat:
				
				if (m_isSwitchON) {
					ChangeAnime (m_GimmickSwitch_BlueToOn.name);
				} else {
					ChangeAnime (m_GimmickSwitch_BlueToOff.name);
				}							
				
				break;

			case SwitchMode.RedOnOff:
				
				if (m_isSwitchON) {
					ChangeAnime (m_GimmickSwitch_RedToOn.name);
				} else {
					ChangeAnime (m_GimmickSwitch_RedToOff.name);
				}							
				
				break;
				
			case SwitchMode.BlueRed:

				if (isSupporter) {
					ChangeAnime (m_GimmickSwitch_RedToBlue.name);
				} else {
					ChangeAnime (m_GimmickSwitch_BlueToRed.name);
				}
								
				break;
			}

			//現在のアニメがシステム初期の場合は、指定したGameObjectsを操作しない
			if(m_GimmickSwitch_BlueToOff.Animation.name != this.name){
				setObjectsActiveMode(m_isSwitchON);	
			}
		}
		
		//サポーターかエネミーが近づいた場合
		private void SwitchChange(bool isSupporter){
			
			// The lock is taken before any mode check, so even a refused toggle holds it until the
			// object leaves the trigger.
			m_isTouching = true;
			

			switch (m_Mode) {													
			case SwitchMode.BlueOnOff:

				// BlueOnOff and RedOnOff toggle only once until ReciveReset clears
				// m_SwitchChangeCallTimes.
				if(m_SwitchChangeCallTimes > 0){
					return;
				}

				if (m_isSwitchON) {
					ChangeAnime (m_GimmickSwitch_BlueToOff.name);
					m_isSwitchON=false;
				} else {
					ChangeAnime (m_GimmickSwitch_BlueToOn.name);
					m_isSwitchON=true;
				}					

				PlayMysterySound();					

			break;
			
			case SwitchMode.RedOnOff:

				
				if(m_SwitchChangeCallTimes > 0){
					return;
				}

				if (m_isSwitchON) {
					ChangeAnime (m_GimmickSwitch_RedToOff.name);
					m_isSwitchON =false;
				} else {
					ChangeAnime (m_GimmickSwitch_RedToOn.name);
					m_isSwitchON =true;
				}					
				PlayMysterySound();

				break;
				
			case SwitchMode.BlueRed:
				
				if (isSupporter) {
					ChangeAnime (m_GimmickSwitch_RedToBlue.name);
				} else {
					ChangeAnime (m_GimmickSwitch_BlueToRed.name);
				}

				break;


			case SwitchMode.BlueOnOffRepeat:

				if(m_isSwicthSending){
					return;
				}

				if (m_isSwitchON) {
					ChangeAnime (m_GimmickSwitch_BlueToOff.name);
					m_isSwitchON=false;
				} else {
					ChangeAnime (m_GimmickSwitch_BlueToOn.name);
					m_isSwitchON=true;
				}					

			break;			
			}

			// Only modes that didn't return early reach here, so the sound effect and target
			// update follow only a real change.
			m_SwitchChangeCallTimes++;

			MonoSingleton<SoundManager>.Instance.PlaySE(13);

			//現在のアニメがシステム初期の場合は、指定したGameObjectsを操作しない
			if(m_GimmickSwitch_BlueToOff.Animation.name != this.name){
				// In BlueRed m_isSwitchON doesn't change, so the targets receive the same state
				// init gave them.
				setObjectsActiveMode(m_isSwitchON);	
			}
		}



		//再度BGMを読み込む
		private void PlayMysterySound(){
			
			if (m_useMysterySound) {
				// The clip name is saved so that RePlayBGM can restart the same track afterwards.
				m_CurrentBGM = MonoSingleton<SoundManager>.Instance.CurrentAudioSource.clip.name;	
				MonoSingleton<SoundManager>.Instance.StopImmediately(); //　すぐ止める
				StartCoroutine ("RePlayBGM");
			}
		}
		
		/// <summary>
		/// Waits 1.5 s, plays sound effect 12, then restarts the saved BGM 2 s later, 3.5 s after
		/// the stop in total.
		/// </summary>
		IEnumerator RePlayBGM(){
			yield return new WaitForSeconds (1.5f);	
			MonoSingleton<SoundManager>.Instance.PlaySE (12);
			yield return new WaitForSeconds (2.0f);	
			MonoSingleton<SoundManager>.Instance.PlayBGM (m_CurrentBGM);
		}



		/// <summary>
		/// アニメを切り替える
		/// </summary>
		/// <returns><c>true</c>, if anime was changed, <c>false</c> otherwise.</returns>
		/// <param name="name">Name.</param>
		public bool ChangeAnime(string name)
		{
			//現在のアニメとことなる場合
			if (m_GimmickSwitch_BlueToOff.Animation.name != name) {

				// Only a different animation restarts playback; asking for the current one leaves
				// it running, and the method returns true either way.
				m_GimmickSwitch_BlueToOff.Animation = _ssDatabase.GetAnime (name);
				m_GimmickSwitch_BlueToOff.Play ();

			}
			return true;
		}
		
		/// <summary>
		/// SsAnimator が再生を完了した際のコールバック
		/// </summary>
		protected void Callback_AnimationFinished(SsSprite sprite)
		{								
		}
		
		public GameObject[] m_TargetObjects;
		public bool TargetObjInitNoActive=false;
		
		//対応したManagerにスイッチのステータスを送る。	
		private void setObjectsActiveMode(bool mode){
			
			if(m_TargetObjects == null){
				return;
			}
			
			foreach (GameObject obj in m_TargetObjects) {
				if(obj != null){
					obj.SetActive(mode);
					// DontRequireReceiver lets the list include objects without a
					// ReciveSwitchStatus method.
					obj.gameObject.SendMessage("ReciveSwitchStatus",mode,SendMessageOptions.DontRequireReceiver);	
				}
			}
			
			m_isSwicthSending = true;	//スイッチの起動する　1度のみオブジェクトの初期化
		}

	//リセット処理
	public void ReciveReset(){
		// The reset puts back the state saved in Start and opens the send lock and the call count,
		// then plays the start animation again.
		m_isSwitchON = m_isInitSwitchON;
		m_isSwicthSending = false;
		m_SwitchChangeCallTimes = 0;
		m_isTouching = false;
		// init replays the start animation and resends the restored state to the targets, which
		// sets m_isSwicthSending again.
		init (m_isBlueActive);
	}
		
}
