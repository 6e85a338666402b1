using UnityEngine;

/// <summary>
/// ギミック-落差-制御クラス（Gimmick Fall Ctrl Class）
/// </summary>
public class GimickFallCtrl : MonoBehaviour {
	
	/// <summary>
	/// スライダーステータス
	/// </summary>
	SliderJoint2D slider;

	/// <summary>
	/// スピード
	/// </summary>
	[Range (0f, 1000f)]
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
		slider = this.GetComponent<SliderJoint2D>();
		// Unlike the other fall control, the motor stays on during the pause; only its speed is
		// set again after m_IntervalTime.
		if(slider.limitState.Equals(JointLimitState2D.UpperLimit)){
			isIntervalFlg = true;
			// While held at the limit this is queued every physics step, so ReversLower may run
			// many times.
			this.Invoke("ReversLower",m_IntervalTime);
		}
	}

	/// <summary>
	/// リバース状態からの初期状態へ戻す。
	/// </summary>
	void ReversLower(){
		m_speedNow = m_speed;
		jm = slider.motor;
		// JointMotor2D is a struct; the copy must be assigned back to the joint to take effect.
		jm.motorSpeed = m_speedNow;
		slider.motor = jm;
		isIntervalFlg = false;
	}
}
