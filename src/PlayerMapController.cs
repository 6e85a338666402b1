/*
 * Moves the map player toward the last tapped or clicked point and zooms the camera with the mouse
 * wheel and pinch gestures. In each frame, Update halts the player while an event runs, while the
 * city item popup is shown, or right after a pinch. Otherwise it turns the target point into a
 * fixed-length direction for PhysicPlayerBehaviour and picks a walking animation from the angle.
 * The static dist is the camera zoom; a decaying zoomSpeed changes it and it is clamped. While
 * halted, the event partner among the touched objects turns toward the player, and the player
 * turns to match.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 2D対応のプレイヤー移動制御
/// </summary>
[RequireComponent(typeof(BaseObject))]
[RequireComponent(typeof(PhysicPlayerBehaviour))]
public class PlayerMapController : MonoBehaviour{
	public SsSprite _sprite;
	private SsAssetDatabase _ssDatabase;
	public SsSprite boy_yoko;
	public SsSprite boy_mae;
	public SsSprite boy_ushiro;


	/// <summary>
	/// Holds the last facing angle in degrees, from 0 up to 360, as set by CharactorDirection.
	/// </summary>
	private float m_angle;

	private EventManager	CtrlTargetObj;					//イベントマネージャー

    public Vector3 dir;
    public bool pinchFlg = false;
    public float zoomSpeedModifier = 1f;
    public float zoomSpeed = 0f, zoomSpeedOld = 0f;
    /// <summary>
    /// Shared by all instances. Update clamps it to the range 1.5 to 2.2 and writes it to
    /// Camera2D.Zoom in every frame that runs to the end.
    /// </summary>
    public static float dist = 1.8f;
    public static float TrnsSpeed = 0f;

    public Vector3 targetPosition;

    public float Direction = 0f;
    public GUIText label;

    public CityMapCameraController Camera2D;
    PlayerFollowBehaviour m_camera2DFollowBehaviour;
	PhysicPlayerBehaviour m_phyChar;

	/// <summary>
	/// While true, Update zeroes the physics direction and holds the target at the current
	/// position, so taps have no effect. TransPosition sets it during a warp.
	/// </summary>
	public bool	   m_PlayerFleazeFlg;				//マップの移動フラグ[スクリプト内変数]
	public GameObject m_TouchParticle;					//べよんのパーティクル
	private Vector3 m_TouchPos;
	private bool m_isPartnerTurnedaroundFlg = false;
	/// <summary>
	/// Filled by addContactingObject without duplicates and without the object named Player.
	/// PartnerTurnedaround empties it after each scan.
	/// </summary>
	private List<GameObject> m_contactingObjects = new List<GameObject>();

	private Vector3 m_TouchParticleSize = new Vector3(0.7f,0.7f,1);

	private PopupCityItemOpen m_PopupCityItemOpen;

    /// <summary>
    /// Needs scene objects named SpriteStudioDatabase, System and CityItemBtn. If Find returns null
    /// for any of them, the GetComponent call on it throws.
    /// </summary>
    void Start(){
		//スプライトスタジオのデータベース
		_ssDatabase  = GameObject.Find("SpriteStudioDatabase").GetComponent<SsAssetDatabase>();
		//イベントマネージャー
		CtrlTargetObj = GameObject.Find("System").GetComponent<EventManager>();
		//物理挙動処理スクリプト取得
		m_phyChar = this.GetComponent<PhysicPlayerBehaviour>();

    	m_PopupCityItemOpen = GameObject.Find("CityItemBtn").GetComponent<PopupCityItemOpen>();

        // When no camera controller is assigned in the inspector, the first
        // CityMapCameraController found in the scene is used.
        if (Camera2D == null){
            Camera2D = UnityEngine.Object.FindObjectOfType<CityMapCameraController>();
        }

        //カメラを追従させるスクリプトを取得
        m_camera2DFollowBehaviour = Camera2D.transform.GetComponent<PlayerFollowBehaviour>();
        //追従対象を自身のTransformに設定
        m_camera2DFollowBehaviour.Target = this.transform;

        //--スプライトスタジオ用追加--
        if ( _sprite ) {
            _sprite.AnimationFinished = Callback_AnimationFinished;
            _sprite.Speed = 1f;
        } else {
            Debug.LogError("SsSprite Not Found. " + gameObject.name );
        }
        // A positive Direction starts the sprite flipped horizontally. CharactorDirection uses the
        // same flip when the player faces right.
        if (Direction > 0)
        {
            _sprite.hFlip = true;
        }


        // Setting the target to the start position keeps the direction zero until the first tap,
        // so the player stays still at first.
        targetPosition = transform.position;
    }

    void OnEnable() {
        // The subscription here and the removal in OnDisable form a pair, so a disabled player
        // receives no pinch callbacks.
        Gesture.onPinchE += OnPinch;
    }
    void OnDisable() {
        Gesture.onPinchE -= OnPinch;
    }

	void Update () {

		// Zoom grows by zoomSpeed times 0.01 per second. For example, zoomSpeed 50 over a 0.02
		// second frame adds 0.01 before the clamp.
		dist += Time.deltaTime * zoomSpeed * 0.01f;

		//カメラ移動制限
		dist = Mathf.Clamp(dist, 1.5f, 2.2f);

		//イベントの実行状態
		bool executingEvents = false;
		executingEvents = this.CtrlTargetObj.GetComponent<EventManager>().isExecutingEvents();

		//ポップアップの状態
		bool popup = m_PopupCityItemOpen.m_isCityItemPopupDisp;

		//イベント中・ポップアップ表示中・ピンチ中
		if (executingEvents || popup || pinchFlg)
		{
			// Every halted frame stops physics movement and holds the animation on frame 0. The
			// partner turn runs only once per halt, because its flag is cleared only on a frame
			// where the player can move.
			m_phyChar.setPlayerMoveByEvents(false);

			//キャラ止める
			_sprite.Speed = 0;
			_sprite.AnimFrame = 0;
			PartnerTurnedaround();
		}
		//通常処理
		else
		{
			m_phyChar.setPlayerMoveByEvents(true);

			//マウスクリックやタッチした場所
                if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
                {
                    // Any touch count above zero starts a move, but the point used is still
                    // Input.mousePosition.
                    m_TouchPos=Vector3.zero;

                    //マウスしか来ていない
                    m_TouchPos.x = Input.mousePosition.x;
                    m_TouchPos.y = Input.mousePosition.y;
                    m_TouchPos.z = 0.0f;




                	Vector3 viewpos = Camera.main.ScreenToViewportPoint(m_TouchPos);
                	// Taps inside the left 12% and top 20% of the viewport are ignored. The early
                	// return also skips the zoom, camera and pinch updates at the end of Update
                	// for that frame.
                	if(viewpos.x <= 0.12 && viewpos.y >= 0.8)
					{
						return;
					}

				    // The tapped point stays the walk target across frames until the next tap, a
				    // pinch or a freeze replaces it.
				    targetPosition = Camera.main.ScreenToWorldPoint(m_TouchPos);
					
					DispTouchParticle();
                }


            //移動が固定されているとき
            if (m_PlayerFleazeFlg)
            {
				m_phyChar.Dir = Vector3.zero;
				targetPosition = transform.position;
                m_camera2DFollowBehaviour.Target = this.transform;
            }
            else
            {
                // The offset is scaled by deltaTime, and y is weighted 1.5 before the facing is
                // chosen. For example, an offset of (1, 0.8) becomes (1, 1.2), an angle of about
                // 50 degrees, so the back animation plays instead of the side one.
                dir = (targetPosition - transform.position) * Time.deltaTime;//目的地と現在位置の距離(Y比重少し高め)
                dir.y *= 1.5f;

                CharactorDirection(dir);

                dir = dir.normalized;//距離を正規化

                dir.z = 0;//zは使わない

                //移動速度 0~2
                float SpSp = (Mathf.Abs(dir.y) + Mathf.Abs(dir.x)) * 1000f * Time.deltaTime;
                if(SpSp>2f){ SpSp = 2f; }
                _sprite.Speed = SpSp;

				// The physics component receives a vector of length 5, so the speed does not
				// shrink as the player nears the target.
				dir = dir * 5f;

				//制御変数に移動値を与える
				m_phyChar.Dir.x = dir.x;
				m_phyChar.Dir.y = dir.y;
				m_phyChar.Dir.z = 0;
            }

				//パートナー振り向き処理のフラグをリセット
				m_isPartnerTurnedaroundFlg = false;

			}

			// This runs after both branches, so zoom still applies while the player is halted.
			Camera2D.Zoom = dist;

			m_camera2DFollowBehaviour.Target = this.transform;//追従対象を自身のTransformに設定

			// OnPinch sets pinchFlg and this line clears it, so only the Update that follows a
			// pinch halts the player.
			pinchFlg = false;

			// Each frame removes 4 times deltaTime of the zoom speed, about 6.7% at 60 fps. The
			// scroll wheel then adds 500 per unit of axis, times the modifier.
			zoomSpeed = zoomSpeed * (1.0f - (Time.deltaTime * 4));
			zoomSpeed = zoomSpeed + ((Input.GetAxis("Mouse ScrollWheel") * 500.0f) * zoomSpeedModifier);

	}

    /// <summary>
    /// イベントで停止中パートナーが主人公に向かって振り返る処理
    /// </summary>
    private void PartnerTurnedaround()
    {
    	//一回だけ通す処理
		if(m_isPartnerTurnedaroundFlg)
		{
			return;
		}

		//振り向かせるパートナーの名前を取得
		string name = this.CtrlTargetObj.GetComponent<EventManager>().getExecutingEventsPartner();

		//イベント発生中の相手がいなければ戻る
		if(name == null)
		{
			return;
		}

		// Only an object that has a MapCharaController and whose name equals the event partner's
		// name turns. The list is cleared afterwards even if nothing matched, so contacts must be
		// reported again.
		foreach(GameObject baseObject in m_contactingObjects)
		{
			//MapCharaControllerを持たないものはスルー
			if(baseObject.GetComponent<MapCharaController>() == null)
			{
			}
			//名前が一緒なら
			else if(baseObject.name == name)
			{
				//ガキのほうを正面に向かせる
				MapCharaController.CharacterDirection direction = baseObject.GetComponent<MapCharaController>().TurnAroundforPlayer(this.transform);
				//主人公を回頭させる
				PlayrTurnAround(direction);
				Debug.Log("PartnerTurnedaround");
				m_isPartnerTurnedaroundFlg = true;
			}
		}

		m_contactingObjects.Clear();
    }

    /// <summary>
    /// ガキが回頭したときに連動して回頭する処理です。
    /// </summary>
    /// <param name="direction"></param>
    private void PlayrTurnAround(MapCharaController.CharacterDirection direction)
    {
		// Down shows the front animation and up shows the back. Right flips the side animation and
		// left clears the flip, the same mapping CharactorDirection uses.
		switch(direction)
		{
			case MapCharaController.CharacterDirection.down:
				ChangeAnime(boy_mae.name);
				break;
			case MapCharaController.CharacterDirection.up:
				ChangeAnime(boy_ushiro.name);
				break;
			case MapCharaController.CharacterDirection.right:
				_sprite.hFlip = true;
				ChangeAnime(boy_yoko.name);
				break;
			case MapCharaController.CharacterDirection.left:
				_sprite.hFlip = false;
				ChangeAnime(boy_yoko.name);
				break;
		}
    }

    //タッチしたところにパーティクルを発生させます。
    private void DispTouchParticle()
    {
    	Vector3 localPos = this.targetPosition;
		// The effect gets a fixed z of -7 and is destroyed 0.6 seconds after it is created.
		localPos.z = -7f;

        //パーティクル生成
        GameObject effect = (GameObject)Object.Instantiate( m_TouchParticle, localPos, m_TouchParticle.transform.localRotation );
		effect.transform.localScale = m_TouchParticleSize;
        Destroy(effect, 0.6f);
    }

    /// <summary>
    /// ピンチ操作で拡大縮小する処理です。
    /// iphoneだったらつまむで拡大縮小できます。（タッチ一本ではできない）
    /// </summary>
    /// <param name="pinfo"></param>
    void OnPinch(PinchInfo pinfo){

    	pinchFlg = true;
    	// A pinch moves the walk target to the world point at the screen centre and sets zoomSpeed
    	// from the pinch magnitude.
    	targetPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, -1f));
    	zoomSpeed = pinfo.magnitude * 10f * zoomSpeedModifier;

    }


    //-----------------------------------------------


	void Callback_AnimationFinished(  SsSprite sprite ){
		/// アニメーション終了時に呼ばれます
	}

	/// <summary>
	/// アニメーションと現在セットされているアニメーションを比較します
	/// </summary>
	/// <returns><c>true</c>, if anime was equalsed, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	public bool	EqulasAnime( string name ){
		// Returns false when no animation is set, so ChangeAnime then loads one.
		return _sprite.Animation  &&  _sprite.Animation.name == name;
	}

	/// <summary>
	/// 指定した名前のアニメーションに変更し、再生します
	/// </summary>
	/// <param name="name">Name.</param>
	public virtual bool	ChangeAnime( string name ){
		// Skips reloading when the named animation is already set, so calling this every frame
		// does not restart playback.
		if (EqulasAnime (name))
			return false;
		_sprite.Animation = _ssDatabase.GetAnime( name );
		_sprite.Play();
		return true;
	}

	///移動方向を調整する関数
	void CharactorDirection(Vector3 dir){
		//キャラ向き調整
		// 正規化から方向を求める
		dir = dir.normalized;
		//角度取得
		float _radian = Mathf.Atan2(dir.y,dir.x);
		// Converts the angle to degrees from 0 up to 360. For example, (-1, -1) gives -135, and
		// adding 360 gives 225, so the player faces left. A zero vector gives 0, so a player at
		// its target faces right.
		float _angle = _radian * 180 / Mathf.PI;
		if (_angle < 0) {
			_angle += 360;
		}

		m_angle = _angle;

		//処理を場合分け：右,上,左,下
		if( ( 0 <= _angle && _angle <= 45) || (315 < _angle && _angle <= 360) ){
			_sprite.hFlip = true;
			ChangeAnime(boy_yoko.name);

		} else if (45 < _angle && _angle <= 135) {
			ChangeAnime(boy_ushiro.name);

		} else if (135 < _angle && _angle <= 225) {
			_sprite.hFlip = false;
			ChangeAnime(boy_yoko.name);

		} else if (225 < _angle && _angle <= 315) {
			ChangeAnime(boy_mae.name);

		}
	}

    /// <summary>
    /// プレイヤーの移動を固定するかを設定します
    /// </summary>
    /// <param name="flg"></param>
    public void setPlayerFleaze(bool flg)
    {
        m_PlayerFleazeFlg = flg;
    }

	/// <summary>
	/// 触っているオブジェクトをリストに格納する処理です。
	/// </summary>
	/// <param name="baseObject">Base object.</param>
	public void addContactingObject(GameObject baseObject)
	{
		//もしリスト内に含まれていなければ
		if(!m_contactingObjects.Contains(baseObject)
		   //プレイヤー以外だったら
			&& (baseObject.name != "Player"))
		{
			m_contactingObjects.Add(baseObject);
		}
	}
}
