using UnityEngine;

public class GimmickEventSwitchChcker : MonoBehaviour {

	/// <summary>
	/// スイッチ起動クラス
	/// </summary>
	public EventSwitchEnemySpawn m_EventSwitchEnemySpawn;

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	
	}
	
	// Update is called once per frame
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		// The checker object is removed as soon as the switch target reports a touch.
		if (m_EventSwitchEnemySpawn.isTargetTouch ()) {
			Destroy(gameObject);
		}
	}
}
