/*
 * Forwards an enemy collision on this body to the linked GimmickCannonBall, so its BombAttack
 * damages nearby enemies and explodes the ball.
 */
using UnityEngine;

public class GimmickCannonBallBase : MonoBehaviour {

	public GimmickCannonBall m_CanonBall;
	
	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "enemy") {
			m_CanonBall.BombAttack();
		}
		try {
		} catch (System.Exception) {
		}
	}
}
