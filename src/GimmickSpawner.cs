/*
 * Places a copy of m_SpawnerObject at this position in Start. Each time SpawnerObjectDestoryed
 * clears isSpawnerFlg, Update schedules another copy one second later, which blinks for two
 * seconds. Copies are linked back here through their GimmickSpawnerSend component.
 */
using UnityEngine;

public class GimmickSpawner : MonoBehaviour {
	
	public GameObject m_SpawnerObject;
	
	private bool isSpawnerFlg = false;
	
	private GameObject m_tempObject;
	
	// Use this for initialization
	void Start () {
	
	SpawnerInit ();
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!isSpawnerFlg) 
		{
			isSpawnerFlg = true;
			
			Invoke("Spawner", 1.0f);
		}
	}
	
	private void SpawnerInit () {
		if (m_SpawnerObject == null) return;
		isSpawnerFlg = true;
		GameObject obj = Instantiate(m_SpawnerObject) as GameObject;
		
		if (obj.GetComponent<GimmickSpawnerSend>() != null) {
			
			obj.transform.position = this.transform.position;
			obj.GetComponent<GimmickSpawnerSend>().parentObject = gameObject.GetComponent<GimmickSpawner>();
		}
	}
	
	private void Spawner () {
		if (m_SpawnerObject == null) return;
		
		GameObject obj = Instantiate(m_SpawnerObject) as GameObject;
		
		if (obj.GetComponent<GimmickSpawnerSend>() != null) {
			
			obj.transform.position = this.transform.position;
			// This ping-pongs alpha to 0 every 0.2 s, and PingPongStop later snaps alpha back to 1
			// on the most recent copy.
			iTween.ColorTo (obj, iTween.Hash ("a", 0, "looptype", "pingpong", "time", 0.2f));
			obj.GetComponent<GimmickSpawnerSend>().parentObject = gameObject.GetComponent<GimmickSpawner>();
			m_tempObject = obj;
			Invoke("PingPongStop", 2.0f);
		}
	}
	
	public void SpawnerObjectDestoryed () {
		
		isSpawnerFlg = false;
	}
	
	private void PingPongStop () {
		iTween.ColorTo (m_tempObject, iTween.Hash ("a", 1, "time", 0));
	}
	
}
