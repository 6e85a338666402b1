/*
 * Destroys anything that collides with this object and leaves a short splash effect where it was.
 * Supporters and enemies also get a rising ghost effect.
 */
using UnityEngine;

public class GimmickSplash : MonoBehaviour {

	public GameObject m_SplashObject;

	public float m_Zindex = 20;
	private Vector3 m_pos = new Vector3();
	
	void OnCollisionEnter2D(Collision2D col){

		Vector3 pos = col.transform.position;
		// The z value is negated, so the default 20 places the splash at z = -20.
		pos.z = -m_Zindex;

		if (m_SplashObject != null) {
			GameObject Splashobj = Instantiate (m_SplashObject, pos, col.transform.rotation) as GameObject;			
			Splashobj.transform.localScale = new Vector3 (4, 4, 1);
			Destroy (Splashobj, 1.0f);
		}

		// Destroy takes effect at the end of the frame, so the tag check below can still read the
		// object.
		Destroy (col.gameObject, 0f);

		if (col.gameObject.tag.Equals ("supporter") || col.gameObject.tag.Equals ("enemy")) {

			DispEngel (col);
		}			
	}
	private void DispEngel(Collision2D col){
		GameObject engelPrefab = Resources.Load<GameObject>("obake_down_ssa");
		// The ghost starts at this object's height and the collider's x, rises 6 units over a
		// 4-second tween, and is removed after 2 seconds.
		GameObject p = (GameObject)GameObject.Instantiate (engelPrefab, this.transform.position, Quaternion.identity);
		m_pos = p.transform.position;
		
		m_pos.x = col.transform.position.x;
		p.transform.position = m_pos;
		
		iTween.MoveTo (p, iTween.Hash
		               ("y", p.transform.position.y + 6.0f  //移動したい座標
		 , "time", 4.0f	//時間
		 ));
		
		Destroy (p, 2f);
	}

}
