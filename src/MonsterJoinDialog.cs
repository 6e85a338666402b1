/*
 * Shows the joined monster's sprite, named by m_JoinMonsterName set before Start, and destroys
 * itself on close.
 */
using UnityEngine;
public class MonsterJoinDialog : MonoBehaviour {

	public UISprite m_CharaSprite;

	[HideInInspector]
	public string m_JoinMonsterName;
	// Use this for initialization
	void Start () {
		(m_CharaSprite).GetComponent<UISprite>().spriteName = m_JoinMonsterName;
	}

	
	public void MonsterJoinDialogClose() {
		Destroy(gameObject);
	}
}
