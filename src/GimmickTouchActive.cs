/*
 * Flips a set of objects once. Start puts them into the opposite of the target state, and the
 * first trigger entry by an object with the selected tag sets them to the target state. After
 * that, m_OnceFlg makes every later entry do nothing.
 */
using UnityEngine;

public class GimmickTouchActive : MonoBehaviour {

	public enum TouchTargetTag{
		charaboth,
		supporter,
		enemy,
		cannonball,
		Gimmick,
		/// <summary>
		/// Matches any collider, whatever its tag.
		/// </summary>
		all
	}
	public TouchTargetTag m_selectTargetTag;


	public enum ActiveMode{
		FalseToTrue,
		TrueToFalse
	}
	public ActiveMode m_ActiveMode;

	public GameObject[] m_TargetObjcts;

	/// <summary>
	/// State applied on touch: true for FalseToTrue, false for TrueToFalse.
	/// </summary>
	private bool m_TouchedActiveFlg;

	private bool m_OnceFlg=false;

	void Start(){

		//初期状態をtargetからみて逆の状態にする
		//FalseToTrueの場合はfalseからはじめる
		if (m_ActiveMode.Equals (ActiveMode.FalseToTrue)) {
			Events (false);
			m_TouchedActiveFlg =true;
		} else {
			Events(true);
			m_TouchedActiveFlg = false;
		}
	}

	void OnTriggerEnter2D(Collider2D col){

		if (m_OnceFlg) {
			return;
		}

		switch (m_selectTargetTag) {
		case TouchTargetTag.supporter:
			
			if(col.gameObject.tag =="supporter"){
				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;
			}			
			
			break;
			
		case TouchTargetTag.enemy:
			
			if(col.gameObject.tag =="enemy"){
				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;
				
			}						
			
			break;
		
		case TouchTargetTag.charaboth:
			if(col.gameObject.tag =="enemy" || col.gameObject.tag =="supporter"){
				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;
			}						
			break;
			
		case TouchTargetTag.cannonball:
			if(col.gameObject.tag =="CannonBall"){
				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;
			}						
			break;
			
			case TouchTargetTag.Gimmick:
			if(col.gameObject.tag =="Gimmick"){
				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;
			}						
			break;

		case TouchTargetTag.all:

				Events(m_TouchedActiveFlg);
				m_OnceFlg =true;

			break;
			
		}
	}

	private void Events(bool flg){
		foreach (GameObject obj in this.m_TargetObjcts) {
			obj.SetActive (flg);
		}
	}
}
