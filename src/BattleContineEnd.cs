/*
 * On click, asks the scene manager to switch from the battle end to the world map, then destroys
 * m_CloseObject.
 */
using UnityEngine;

public class BattleContineEnd : MonoBehaviour {
	public GameObject m_CloseObject;
	private SceneManager m_SceneManager;
	// Use this for initialization
	void Start () {
		m_SceneManager = GameObject.Find("SceneManager").GetComponent<SceneManager>();
	}
	
	void OnClick() {
		m_SceneManager.transBattleEndtoWorldMap();
		Destroy( m_CloseObject );
	}
}
