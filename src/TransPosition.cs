/*
 * Warps the object with the target tag to m_TransToObject while it stays in this trigger. A
 * contact starts a fade and freezes the player. After 0.5 seconds the player and its walk target
 * move to the destination plus an offset, and after 1 second the player is unfrozen. TranslateFlg
 * blocks new warps until then.
 */
using UnityEngine;

public class TransPosition : MonoBehaviour {

    //転送先
    public GameObject m_TransToObject;

    //フェードタイム
    private float m_FadeTime = 0.5f;

    //フェードのレート間隔
    private float m_TransRateTime = 0.5f;

    //転送対象のタグ
    public string m_TargetObject = "Player";

    private Collider2D m_col;
    private bool TranslateFlg = false;

	public Vector3 m_PlayerAdjustPos;

	private PlayerMapController m_Player;

	void Start () {
		m_Player = GameObject.Find("Player").GetComponent<PlayerMapController>();
		// Start overwrites any inspector value of the offset with (-0.15, -0.2, 0).
		m_PlayerAdjustPos = new Vector3(-0.15f,-0.2f,0);
	}
	
	void Update () {
	
	}


	void OnTriggerStay2D(Collider2D col){
		if(col.gameObject.tag == m_TargetObject && TranslateFlg == false && m_TransToObject != null){
			System.GC.Collect();
			m_col = col;
			Invoke("Rate", m_TransRateTime);

            MonoSingleton<FadeManager>.Instance.FadeOnly(m_FadeTime);
            m_Player.setPlayerFleaze(true);
            Invoke("PlayerRate", 1.0f);
            TranslateFlg = true;


		}
	}

	void Rate(){

		m_col.transform.position = m_TransToObject.transform.position + m_PlayerAdjustPos;

		// The walk target moves along with the player, so the player does not walk back toward the
		// old tap point.
		m_col.GetComponent<PlayerMapController>().targetPosition = m_TransToObject.transform.position  + m_PlayerAdjustPos;

	}

	void PlayerRate(){
        m_Player.setPlayerFleaze(false);
        TranslateFlg = false;
	}

}
