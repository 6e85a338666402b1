/*
 * Makes a character jump when clicked, but only while its trigger overlaps a collider not tagged
 * supporter or enemy, which counts as ground. CharaJumpController.Jumpping performs the jump with
 * the X and Y powers set on the prefab.
 */
using UnityEngine;

public class CharaJumpController : MonoBehaviour {

    public float m_SpringPowerX = 100; // 跳躍力XはPrefabから値を設定I
    public float m_SpringPowerY = 450; // 跳躍力YはPrefabから値を設定I

    private const string m_supporter = "supporter";
    private const string m_enemy = "enemy";

    private bool m_isGroundFlg = false;
    private bool m_isJumpingFlg = false;

    void OnTriggerStay2D(Collider2D col)
    {
        if (col.gameObject.tag != m_supporter && col.gameObject.tag != m_enemy)
        {
            this.m_isGroundFlg = true;
        }

    }
    /// <summary>
    /// Leaving any ground collider clears the flag, even if another ground collider still overlaps.
    /// The next stay callback from that collider sets it again.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag != m_supporter && col.gameObject.tag != m_enemy)
        {
            this.m_isGroundFlg = false;
        }
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}

    // マウスクリックを検出
    void OnMouseDown()
    {
        if (this.m_isGroundFlg)
        {
            this.m_isJumpingFlg = true;
            gameObject.GetComponent<CharaController>().Jumpping(this.m_SpringPowerX,this.m_SpringPowerY);
        }
    }

	
}
