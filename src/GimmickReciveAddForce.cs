using UnityEngine;

/// <summary>
/// Receives the "receiveAddForce" message and pushes the body along x after m_DelayTime seconds.
/// </summary>
public class GimmickReciveAddForce : MonoBehaviour {
	
	public float m_Power;
	public float m_Direction;
	public float m_DelayTime;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void receiveAddForce () {
			Invoke("run", m_DelayTime); 
	}
	
	private void run() {
		// m_Direction is a signed multiplier on the x axis, so -1 pushes left and 0 gives no
		// force.
		gameObject.rigidbody2D.AddForce(Vector2.right*m_Direction*m_Power);
	}
	
}
