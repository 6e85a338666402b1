/*
 * A ground line that removes whatever falls onto it. Supporters and enemies get a rising ghost
 * effect, other objects get a smoke puff, and objects with this object's own tag are ignored.
 */
using UnityEngine;

public class GimmickDeadLineGround : MonoBehaviour {
	
	private const string supprter_tag = "supporter";
	
	private const string enemy_tag = "enemy";
	
	public GameObject m_SmokePrefabs;
	
	public string m_ExclusionObjectTag;
	
	public float m_Zindex = -20f;
	
	Vector3 m_pos = new Vector3 ();
	
	void Start () {
		// Whatever was set in the inspector is overwritten by this object's own tag.
		m_ExclusionObjectTag = this.gameObject.tag;
	}
	
	/// <param name="col">Col.</param>
	void OnCollisionEnter2D(Collision2D col){				
		// 対象外オブジェクト（主に低速の際に、スパワー火山時の切ない画が生まれるのを抑止する）
		if(m_ExclusionObjectTag == col.gameObject.tag) return;
		
		if(col.transform.tag == supprter_tag || col.transform.tag == enemy_tag){
			DispEngel(col);
		} else {
			// ぶつかった位置に、煙幕を出す
			Vector3 collision = col.transform.position;
			// The z is negated, so the default m_Zindex of -20 places the smoke at z = 20.
			collision.z = -m_Zindex;
			GameObject go = (GameObject)Instantiate (m_SmokePrefabs, collision, col.transform.rotation);
			go.transform.localScale = new Vector3 (4, 4, 1);
			Destroy (go, 1F);
		}
		// A zero delay still removes the object at the end of the current frame.
		Destroy(col.gameObject, 0f);
	}
	
	/// <param name="col">Col.</param>
	void DispEngel (Collision2D col) {
		// The ghost spawns at this object's y and the fallen unit's x. It rises 6 units over 4 s
		// but is destroyed at 2 s, before the tween finishes.
		GameObject effectEngel = (GameObject)Instantiate (Resources.Load<GameObject>("obake_down_ssa"), transform.position, Quaternion.identity);
		m_pos = effectEngel.transform.position;
		m_pos.x = col.transform.position.x;
		effectEngel.transform.position = m_pos;
		iTween.MoveTo (effectEngel,
		               iTween.Hash (
			"y", effectEngel.transform.position.y + 6f,
			"time", 4f
			)
		               );
		Destroy (effectEngel, 2f);
	}
}
