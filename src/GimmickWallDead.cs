/*
 * Destroys whatever collides with this wall unless it carries the wall's own tag. Supporters and
 * enemies leave a rising ghost and a hit effect, and anything else leaves a puff of smoke.
 */
using UnityEngine;

public class GimmickWallDead : MonoBehaviour {

	public GameObject m_SmokePrefabs;
	public string m_ExclusionObjectTag;

	private const string supprter_tag = "supporter";
	private const string enemy_tag = "enemy";
	
	public float m_Zindex = -20f;
	private Vector3 m_pos = new Vector3();

	// Use this for initialization
	void Start () {
		// The inspector value is replaced by this object's own tag, so only objects tagged like
		// the wall are spared.
		m_ExclusionObjectTag = this.gameObject.tag;
	}
	
	void OnCollisionEnter2D(Collision2D col){

		//壁に当たるのはExclution以外
		if (m_ExclusionObjectTag == col.gameObject.tag) {
			return;
		}

		if (col.transform.tag == supprter_tag || col.transform.tag == enemy_tag) {
			DispEngel(col);
		} else {
			Vector3 pos = col.transform.position;
			// With the default -20, the smoke is placed at z = 20.
			pos.z = -m_Zindex;
			GameObject Smokeobj = Instantiate (m_SmokePrefabs, pos, col.transform.rotation) as GameObject;
			Smokeobj.transform.localScale = new Vector3 (4, 4, 1);
			Destroy (Smokeobj, 1.0f);
		}

		Destroy (col.gameObject, 0f);
	}
	private void DispEngel(Collision2D col){

		GameObject engelPrefab = Resources.Load<GameObject>("obake_down_ssa");
		GameObject p = (GameObject)GameObject.Instantiate (engelPrefab, this.transform.position, Quaternion.identity);

		// The ghost is moved onto the collider's full position, rises 6 units over a 4-second
		// tween, and is removed after 2 seconds.
		m_pos = col.transform.position;
		p.transform.position = m_pos;
		
		iTween.MoveTo (p, iTween.Hash
		               ("y", p.transform.position.y + 6.0f  //移動したい座標
		 , "time", 4.0f	//時間
		 ));


		Destroy (p, 2f);


		//脱落エネミーが当たった場合
		GameObject droupEnemyEffect = Resources.Load<GameObject>("2D_Hit_03");
		// The hit effect is also loaded from Resources and placed on the collider's position for
		// one second.
		GameObject obj = (GameObject)GameObject.Instantiate (droupEnemyEffect, this.transform.position, Quaternion.identity);
		
		m_pos = col.transform.position;			
		obj.transform.position = m_pos;

		Destroy (obj, 1.0f);		
	}
}
