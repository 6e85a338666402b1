/*
 * Moves right by enemySpeed world units on each physics step until it touches an object tagged
 * supporter. That object gets a Damage message once per contact, and any collision exit resumes
 * movement.
 */
using UnityEngine;

public class enemy_solder : MonoBehaviour {
	private bool AttackFlg;
	public float enemySpeed = 0.001f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if(!AttackFlg){
			Vector2 nowPosition = (Vector2)gameObject.transform.position;
			nowPosition.x += enemySpeed;
			gameObject.transform.position = nowPosition;
		}
	}

	void OnCollisionEnter2D(Collision2D col){
		
		if(col.gameObject.tag == "supporter"){
			AttackFlg = true;
			col.gameObject.SendMessage("Damage");
		}

	}

	void OnCollisionExit2D(Collision2D col){
		AttackFlg = false;
	}

}
