/*
 * Works as a trigger switch keyed on a tag picked from an enum. Awake turns the enum into the tag
 * string, and the trigger enter and exit handlers keep a flag that isTargetTouch reports. When the
 * tag is Gimmick, the first contact schedules GimmickAction after a delay. GimmickAction
 * optionally cuts the BGM for a sound cue and hides the target object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//ギミックを破壊したオブジェクトのタグを取る
public class EventSwitchEnemySpawn : MonoBehaviour {

	public	enum 			TargetTag						{supporter,enemy,cannonball,Gimmick,CharaAddForceStop,};
	public TargetTag m_selectTargetTag;
	public string				m_TargetTag						= "supporter";
	public	bool				m_useMisterySound			= true;
	private	bool				m_SoundOnceFlg					;
	private	bool				isTargetTouchFlg				;
	public	GameObject			m_GimmickTargetObject			;//消す時のオブジェクト
	public	float 				m_GimmickActionRateTime			;//最初に触られてからのブロックを消すまでの時間

	
	
	private	string				m_CurrentBGM;						


	void Awake(){
		//enumのデータからstring文字列を取る
		switch(m_selectTargetTag){
		case TargetTag.supporter:
			m_TargetTag = "supporter";
			break;
		case TargetTag.enemy:
			m_TargetTag = "enemy";
			break;
		case TargetTag.cannonball:
			m_TargetTag = "CannonBall";
			break;
		case TargetTag.Gimmick:
			m_TargetTag = "Gimmick";
			break;
		case TargetTag.CharaAddForceStop:
			m_TargetTag = "CharaAddForceStop";
			break;
		}
	}


	void OnTriggerEnter2D(Collider2D col) {
				
		//タグがイベントスイッチと一緒なら
		if(col.gameObject.tag == m_TargetTag ){
			// A single bool is kept rather than a count, so one tagged collider leaving clears it
			// even if another is still inside.
			isTargetTouchFlg = true;

			//タグがギミックだったら
			if(col.gameObject.tag == "Gimmick" && !m_SoundOnceFlg){
				//一定時間後にギミックを消す
				Invoke("GimmickAction",m_GimmickActionRateTime);
				// This flag keeps later Gimmick contacts from scheduling the action again.
				m_SoundOnceFlg = true;
			}
		}
	}
	
	
	private	void GimmickAction(){
		//音を鳴らす処理
		if(m_useMisterySound){
			//現在再生中のBGM名
			m_CurrentBGM =  MonoSingleton<SoundManager>.Instance.CurrentAudioSource.clip.name;
			MonoSingleton<SoundManager>.Instance.StopImmediately();
			StartCoroutine("RePlayBGM");
		}
	
		//破壊を行うオブジェクト
		if(m_GimmickTargetObject != null){
			//オブジェクトを非表示にして
			m_GimmickTargetObject.SetActive(false);					
		}
	}
	
	//再生中の音楽系を止める。で、この関数で再生をしよう
	private IEnumerator	RePlayBGM(){
		// The waits use scaled time: the cue plays 1 second after the cut and the BGM resumes 1.5
		// seconds after that.
		yield return new WaitForSeconds(1.0f);
		MonoSingleton<SoundManager>.Instance.PlaySE(12);
		yield return new WaitForSeconds(1.5f);
		MonoSingleton<SoundManager>.Instance.PlayBGM(m_CurrentBGM);
	}
	
	
	void OnTriggerExit2D(Collider2D col) {
		//タグがイベントスイッチと一緒なら
		if(col.gameObject.tag == m_TargetTag ){
			isTargetTouchFlg = false;
		}
	}	
	
	public	bool	isTargetTouch(){
		return isTargetTouchFlg;
	}
	
}
