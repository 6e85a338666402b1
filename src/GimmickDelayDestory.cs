/*
 * Sends DestroyBigRock, with m_DestoryTime as its argument, to any colliding object not tagged
 * supporter or enemy. Objects without that method ignore the message.
 */
using UnityEngine;

public class GimmickDelayDestory : MonoBehaviour {

	Collision2D m_col;

	public float m_DestoryTime = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter2D(Collision2D col){
		if ( col.gameObject.tag != "supporter" && col.gameObject.tag != "enemy") {
			col.gameObject.SendMessage ("DestroyBigRock",m_DestoryTime,SendMessageOptions.DontRequireReceiver);
		}
	}

	void delaySendMessage(){
		if (m_col != null) {
			m_col.gameObject.SendMessage ("DestroyAnime",string.Empty,SendMessageOptions.DontRequireReceiver);
		}
	}
}
