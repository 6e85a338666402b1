/*
 * Relays an enemy collision on this body to the linked GimmickBomb, whose BombAttack damages the
 * enemies it has collected and explodes.
 */
using UnityEngine;

public class GimmickBombBase : MonoBehaviour {

	public GimmickBomb m_CanonBall;
	
	void OnCollisionEnter2D(Collision2D col){
		if (col.gameObject.tag == "enemy") {
			m_CanonBall.BombAttack();
		}
		try {
		} catch (System.Exception) {
		}
	}
}
