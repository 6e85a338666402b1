/*
 * Charges the cannon button over time and, once it is full, turns a press, drag and release on the
 * button into a fired cannonball. Update adds scaled frame time until the charge reaches
 * m_ChargeTimeMax, and FullCharge then enables the button. OnPress starts a pull; OnDragging,
 * subscribed to Gesture only while the component is enabled, adds up the drag and places the path
 * marks. Release spawns the ball and resets the charge. Both the full charge and the shot move the
 * first-stage tutorial step kept in PlayerPrefs forward.
 */
using UnityEngine;

/// <summary>
/// 大砲ボタン（"UICannonBtn"）
/// 時間でチャージし、チャージが満タンの時にボタンから引っ張って離すと砲弾を発射する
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
	/// 引っ張り量(ピクセル)あたりの初速（引っ張った逆向きに飛ぶ）
	/// </summary>
	public float m_PullPower = 0.05f;

	/// <summary>
	/// 軌跡の目印（引っ張っている間だけ表示）と、その間隔(秒)
	/// </summary>
	public GameObject[] m_PathMarks = new GameObject[0];
	public float m_PathMarkTime = 0.1f;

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
	private bool m_isPulling = false;
	private Vector2 m_Pull;

	void Start () {
		m_CannonBtn = GetComponent<UIButton>();
		// m_isCharged starts false, so the button stays disabled until FullCharge runs.
		m_CannonBtn.isEnabled = m_isCharged;
	}

	void OnEnable () {
		Gesture.onDraggingE += OnDragging;
	}
	void OnDisable () {
		Gesture.onDraggingE -= OnDragging;
	}

	void Update () {
		if ( m_isCharged ) return;

		// 強化Lvと城(お宝)でチャージが速くなる
		float speed = 1.0f
			+ GlobalDataManager.gSaveGameData.pwCanonChargeSpeedLv * m_ChargeSpeedLvPitch
			+ GlobalDataManager.gSaveGameData.treCanonChargeSpeed * 0.01f;
		// The rate is 1 plus level times pitch plus the treasure value as a percent. For example,
		// level 1, pitch 0.05 and treasure 10 give 1.15, so the 30 second charge fills in about 26
		// seconds.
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
	/// ボタンを押して引っ張り開始、離すと発射（引っ張っていなければ撃たない）
	/// </summary>
	void OnPress ( bool isDown ) {
		// 押す→離すの順でだけ受け付ける
		if ( !m_isCharged || isDown == m_isPulling ) return;

		// 引っ張っている間は画面をドラッグで動かさない
		m_isPulling = isDown;
		// The guard above accepts only a press followed by a release while charged, so a repeated
		// press or a stray release changes nothing. The lock is cleared on every release, even
		// when nothing is fired.
		MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg = isDown;
		if ( isDown ) {
			m_Pull = Vector2.zero;
			return;
		}

		foreach ( GameObject mark in m_PathMarks ) {
			mark.SetActive( false );
		}
		// A release with no drag fires nothing and keeps the charge, so the player can simply
		// press again.
		if ( m_Pull == Vector2.zero ) return;

		GameObject ball = (GameObject)Instantiate( m_CannonBallPrefab, m_FirePoint.position, Quaternion.identity );
		// The ball flies opposite to the pull. A 100 pixel drag to the left with pull power 0.05
		// gives a velocity of 5 to the right.
		ball.GetComponent<Rigidbody2D>().velocity = -m_Pull * m_PullPower;

		m_ChargeTime = 0.0f;
		m_isCharged = false;
		m_CannonBtn.isEnabled = false;

		// 初回バトルのチュートリアル：発射したら締めのメッセージへ
		if ( PlayerPrefs.GetInt( "FirstStageTutorial_No", 0 ) == 11 ) {
			PlayerPrefs.SetInt( "FirstStageTutorial_No", 12 );
		}
	}

	/// <summary>
	/// 引っ張り量を足し、軌跡の目印を一定時間ごとの位置に置く
	/// </summary>
	private void OnDragging ( DragInfo dragInfo ) {
		if ( !m_isPulling ) return;

		m_Pull += dragInfo.delta;
		Vector2 velocity = -m_Pull * m_PullPower;
		for ( int i = 0; i < m_PathMarks.Length; i++ ) {
			float t = ( i + 1 ) * m_PathMarkTime;
			// Each mark sits where a ball fired now would be at (i+1) times m_PathMarkTime
			// seconds, using p0 + v·t + g·t²/2 with the same velocity that firing would set.
			m_PathMarks[i].transform.position = m_FirePoint.position + (Vector3)( velocity * t + Physics2D.gravity * ( t * t * 0.5f ) );
			m_PathMarks[i].SetActive( true );
		}
	}
}
