using UnityEngine;

/// <summary>
/// ギミック-落差-制御クラス（Gimmick Fall Ctrl Class）
/// </summary>
public class GimmickFallCtrl : MonoBehaviour {
	
	/// <summary>
	/// スライダーステータス
	/// </summary>
	SliderJoint2D slider;

	/// <summary>
	/// スピード
	/// </summary>
	[Range (-100000f, 100000f)]
	public float m_speed;

	/// <summary>
	/// インターバルタイム
	/// </summary>
	[Range (0f, 100f)]
	public float m_IntervalTime;

	/// <summary>
	/// ジャンプモーター
	/// </summary>
	JointMotor2D jm;

	/// <summary>
	/// 速さ
	/// </summary>
	public float m_speedNow;

	/// <summary>
	/// インターバルフラグ
	/// </summary>
	public bool isIntervalFlg;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
	}
	
	/// <summary>
	/// Fixeds the update.
	/// </summary>
	void FixedUpdate(){
		// Only the upper limit triggers the pause; the motor is switched off there and restarted
		// by ReversLower after m_IntervalTime.
		slider = this.GetComponent<SliderJoint2D>();
		if(slider.limitState.Equals(JointLimitState2D.UpperLimit)){
			isIntervalFlg = true;
			slider.useMotor = false;
			// This runs every physics step while the joint stays at the limit, so several
			// ReversLower calls can be queued for one stop.
			this.Invoke("ReversLower",m_IntervalTime);
		}
	}

	/// <summary>
	/// リバース状態からの初期状態へ戻す。
	/// </summary>
	void ReversLower(){
		m_speedNow = m_speed;
		jm = slider.motor;
		// The motor is a struct, so it is copied, changed and assigned back; changing jm alone
		// would not reach the joint.
		jm.motorSpeed = m_speedNow;
		slider.motor = jm;
		slider.useMotor = true;
		isIntervalFlg = false;
	}
}
