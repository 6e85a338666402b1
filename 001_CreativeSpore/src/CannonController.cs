using UnityEngine;

/// <summary>
/// 大砲ボタン（"UICannonBtn"）
/// 時間でチャージし、チャージが満タンの時にタップすると砲弾を発射する
/// </summary>
public class CannonController : MonoBehaviour {

	/// <summary>
	/// 砲弾のプレハブ
	/// </summary>
	public GameObject m_CannonBallPrefab;

	/// <summary>
	/// 発射位置
	/// </summary>
	public Transform m_FirePoint;

	/// <summary>
	/// 発射の初速
	/// </summary>
	public Vector2 m_FireVelocity = new Vector2( 8.0f, 6.0f );

	/// <summary>
	/// 満タンまでのチャージ時間(秒)
	/// </summary>
	public float m_ChargeTimeMax = 30.0f;

	/// <summary>
	/// 強化Lvごとのチャージ速度加算値
	/// </summary>
	public float m_ChargeSpeedLvPitch = 0.05f;

	// 砲弾の質量（GimmickCannonBall, TonBall が読む）
	public float m_CanonBallMassPitch = 0.1f;
	public float m_CannonBallMassBase = 1.0f;
	public float m_TonBallMassPitch = 0.1f;
	public float m_TonBallMassBase = 1.0f;

	private float m_ChargeTime = 0.0f;
	private bool m_isCharged = false;
	private UIButton m_CannonBtn;

	void Start () {
		m_CannonBtn = GetComponent<UIButton>();
		m_CannonBtn.isEnabled = m_isCharged;
	}

	void Update () {
		if ( m_isCharged ) return;

		// 強化Lvと城(お宝)でチャージが速くなる
		float speed = 1.0f
			+ GlobalDataManager.gSaveGameData.pwCanonChargeSpeedLv * m_ChargeSpeedLvPitch
			+ GlobalDataManager.gSaveGameData.treCanonChargeSpeed * 0.01f;
		m_ChargeTime += Time.deltaTime * speed;

		if ( m_ChargeTime >= m_ChargeTimeMax ) {
			FullCharge();
		}
	}

	/// <summary>
	/// チャージを満タンにする
	/// </summary>
	public void FullCharge () {
		m_ChargeTime = m_ChargeTimeMax;
		m_isCharged = true;
		m_CannonBtn.isEnabled = true;

		// 初回バトルのチュートリアル：発射準備ができたら発射の案内へ
		if ( PlayerPrefs.GetInt( "FirstStageTutorial_No", 0 ) == 9 ) {
			PlayerPrefs.SetInt( "FirstStageTutorial_No", 10 );
		}
	}

	/// <summary>
	/// タップで発射
	/// </summary>
	void OnClick () {
		if ( !m_isCharged ) return;

		GameObject ball = (GameObject)Instantiate( m_CannonBallPrefab, m_FirePoint.position, Quaternion.identity );
		ball.GetComponent<Rigidbody2D>().velocity = m_FireVelocity;

		m_ChargeTime = 0.0f;
		m_isCharged = false;
		m_CannonBtn.isEnabled = false;

		// 初回バトルのチュートリアル：発射したら締めのメッセージへ
		if ( PlayerPrefs.GetInt( "FirstStageTutorial_No", 0 ) == 11 ) {
			PlayerPrefs.SetInt( "FirstStageTutorial_No", 12 );
		}
	}
}
