using UnityEngine;

public class WarpIN : MonoBehaviour {

	public GameObject m_TransToObject;
	public string m_TargetObject = "enemy";

	 
	void OnTriggerStay2D(Collider2D col)
	{
		
		// Anything with Castle in its name is never warped.
		if (col.gameObject.name.IndexOf ("Castle") >= 0) {
			return;
		}
		
		if (col.gameObject.tag == m_TargetObject && (m_TransToObject != null) && !IsInvoking ("Rate")) {
			
			m_col = col;
			// One warp is queued at a time; a target still inside after it is taken on a later
			// physics step.
			Invoke ("Rate", m_TransRateTime);
		}
	}


	private Collider2D m_col;			// コリジョン保存ちゃん。
	private float m_FadeTime = 0.5f;	// 消失までの時間
	public float m_TransRateTime = 0.5f;

	void Rate()
	{
		if (m_col != null) {
			m_col.transform.position = m_TransToObject.transform.position;
		}
		}

}
