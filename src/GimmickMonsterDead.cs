/*
 * A kill-zone trigger. Every collider entering it gets a splash effect at its position, and
 * supporters or enemies are also removed with a rising ghost effect.
 */
using UnityEngine;

public class GimmickMonsterDead : MonoBehaviour {

	/// <summary>
	/// 虚空スプラッシュオブジェクト
	/// </summary>
	public GameObject m_SplashObject;
	
	public float m_Zindex = 20f;
	
	Vector3 m_pos = new Vector3 ();

	void OnTriggerEnter2D(Collider2D col){

		// 虚空スプラッシュ
		Vector3 collision = col.transform.position;
		// Negating z puts the splash at z = -20 for the default m_Zindex of 20.
		collision.z = -m_Zindex;
		if (m_SplashObject != null) {
			GameObject go = (GameObject)Instantiate (m_SplashObject, collision, col.transform.rotation);
			go.transform.localScale = new Vector3 (4, 4, 1);
			Destroy (go, 1F);
		}

		// サポータか敵なら消す
		if(col.gameObject.tag == "supporter" || col.gameObject.tag == "enemy"){
			// The ghost appears at this zone's y and the unit's x. It rises 6 units over 4 s but
			// is removed after 2 s.
			DispEngel(col);
			Destroy(col.gameObject, 0f);
		}
	}

	/// <summary>
	/// 落ちた際に落ちた場所に"obake_down_ssa"出現させて、その画像を上に移動して消す
	/// </summary>
	/// <param name="col">Col.</param>
	void DispEngel (Collider2D col) {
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
