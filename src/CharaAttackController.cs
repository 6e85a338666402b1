/*
 * Builds a trigger box that follows a character and reports contact with that character's target
 * tag back to its CharaController. Start copies the owner's side into the tag, copies its layer,
 * sizes the box to attack range and height, and shifts it forward by Direction. If the owner has
 * no CharaController, the box destroys itself. FixedUpdate moves it onto the owner every physics
 * step.
 */
using UnityEngine;

public class CharaAttackController : MonoBehaviour {

	private CharaController	m_baseObjectCharaController;
	public GameObject		m_baseObject;
	
	/////////////////////////////////////////////////////////////////////////////

	void Start () {
		m_baseObjectCharaController = m_baseObject.GetComponent<CharaController>();

		if(m_baseObjectCharaController != null)
		{
			if(m_baseObject.gameObject.tag == "supporter"){
				gameObject.tag = "supporterAttack";
			}
			else{
				gameObject.tag = "enemyAttack";
			}

			gameObject.layer	= m_baseObject.gameObject.layer;
			gameObject.collider2D.isTrigger = true;

			float width = 0;
			float height = 0;

			// Without a status, the box stays 0 by 0.
			if (m_baseObjectCharaController.m_CharaStatus != null)
			{
				width = m_baseObjectCharaController.m_CharaStatus.AttackRange;
				height = m_baseObjectCharaController.m_CharaStatus.AttackRangeHeight;
			}

			gameObject.GetComponent<BoxCollider2D>().size	= new Vector2( width, height);
			int direction	= m_baseObjectCharaController.Direction;
			
			// The center moves half the width along the facing; for example, width 4 and Direction
			// 1 give center x 2, so the box spans 0 to 4 ahead of the owner.
			gameObject.GetComponent<BoxCollider2D>().center = new Vector2( direction * (width / 2), 0.0f );
			
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
	
	void FixedUpdate () {
		if(m_baseObject != null)
		{//m_baseObjectが存在したらこのオブジェクトをm_baseObjectと同じ場所に移動
			// The owner being destroyed leaves the box where it last was.
			transform.position = m_baseObject.transform.position;
		}

	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// The controller is null when Start found none, in which case the box has already been
		// destroyed.
		if(m_baseObjectCharaController == null || col.gameObject == null)
			return;

		if(col.gameObject.tag == m_baseObjectCharaController.Target_tag)
		{//障害物に衝突したら、障害物を配列に追加する
			m_baseObjectCharaController.setAttackContactingObjects();
		}
	}
	
	void OnTriggerStay2D(Collider2D col)
	{
		if(m_baseObjectCharaController == null || col.gameObject == null)
			return;

		if(col.gameObject.tag == m_baseObjectCharaController.Target_tag)
		{
			// The collider is passed in first, and then the no-argument overload runs, the same
			// call Enter makes.
			m_baseObjectCharaController.setAttackContactingObjects(col);
			
			m_baseObjectCharaController.setAttackContactingObjects();
		}
	}
	
	void OnTriggerExit2D(Collider2D col)
	{
		if(m_baseObjectCharaController == null || col.gameObject == null)
			return;

		if(col.gameObject.tag == m_baseObjectCharaController.Target_tag)
		{//障害物から離れたら、その障害物を配列から削除する
			m_baseObjectCharaController.resetAttackContactingObjects();
		}
	}
}
