/*
 * Forwards enemy collisions with this body to the linked TonBall, which then deals its blast
 * damage.
 */
using UnityEngine;

public class TonBallBase : MonoBehaviour {

	public TonBall m_TonBall;

	void OnCollisionEnter2D(Collision2D col) {

		if(col.gameObject.tag == "enemy"){
			m_TonBall.BombAttack();
		}
		
	}

}
