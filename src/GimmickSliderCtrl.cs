/*
 * Drives a SliderJoint2D back and forth: whenever the joint sits at a limit, a delayed call sets
 * its motor speed toward the other end.
 */
using UnityEngine;

public class GimmickSliderCtrl : MonoBehaviour {
	
	public float m_thisObjectRotationZ;
	Quaternion m_rotation;
	
	SliderJoint2D slider;
	
	[Range(0, 1000)]public float m_speed;
	[Range(0, 100)] public float m_IntervalTime;
	JointMotor2D jm;
	JointMotor2D jm2;
	public float m_speedNow;
	public bool isIntervalFlg;
	
	// Use this for initialization
	void Start () {
	
		m_rotation = transform.rotation;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
	
		slider = this.GetComponent<SliderJoint2D>();
		if(slider.limitState == JointLimitState2D.LowerLimit) {
			isIntervalFlg = true;
			// At the lower limit the motor is later set to +m_speed and at the upper limit to
			// -m_speed; another delayed call is queued on every physics step the joint stays at
			// the limit.
			Invoke("ReversLower", m_IntervalTime);
		} else if(slider.limitState == JointLimitState2D.UpperLimit) {
			isIntervalFlg = true;
			Invoke("ReversUpper", m_IntervalTime);
		}
		
		m_rotation = transform.rotation;
		m_rotation.z = m_thisObjectRotationZ;
		transform.rotation = m_rotation;
		

	}
	
	private void Stop () {
		jm = slider.motor;
		jm.motorSpeed = 0;
		slider.motor = jm;
	}
	
	private void ReversLower () {
		
		m_speedNow = m_speed;
		// JointMotor2D is a struct, so it is copied, changed and assigned back for the new speed
		// to reach the joint.
		jm = slider.motor;
		jm.motorSpeed = m_speedNow;
		slider.motor = jm;
		isIntervalFlg = false;
		
	}
	
	private void ReversUpper () {
		
		m_speedNow = -m_speed;
		jm2 = slider.motor;
		jm2.motorSpeed = m_speedNow;
		slider.motor = jm2;
		isIntervalFlg = false;
		
	}
	
}
