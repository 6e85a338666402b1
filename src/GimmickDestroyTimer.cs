using UnityEngine;

public class GimmickDestroyTimer : MonoBehaviour {

	/// <summary>
	/// The switch mode.
	/// </summary>
	public bool SwitchMode;

	/// <summary>
	/// The event switch enemy spawn.
	/// </summary>
	public EventSwitchEnemySpawn m_EventSwitchEnemySpawn;
	
	/// <summary>
	/// The m_ object destroy time.
	/// </summary>
	public float m_ObjectDestroyTime;

	// Use this for initialization
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		if (!SwitchMode) {
			// Without switch mode, removal is scheduled once at start.
			Invoke ("Destroy", m_ObjectDestroyTime);
		}
	}
	// Update is called once per frame
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if (SwitchMode) {
			// In switch mode a new removal is scheduled every frame, so the object goes
			// m_ObjectDestroyTime after the first frame.
			Invoke ("Destroy", m_ObjectDestroyTime);
		}
	}

	/// <summary>
	/// Destroy this instance.
	/// </summary>
	void Destroy () {
		Destroy (gameObject);
	}
}
