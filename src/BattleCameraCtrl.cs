/*
 * Pans and zooms the view over the BaseUI content in response to swipe, drag, pinch and
 * mouse-wheel input, checking the content's edges against the screen and shifting the position
 * when an edge would come into view. Swipes only record a direction and a speed, which Update
 * hands to AutoScroll each frame. Drags move the position directly inside OnDragging. Pinch and
 * wheel input set a zoom step and zoomOnFlag, which ZoomCtrl applies. AutoScroll, OnDragging and
 * ZoomCtrl share the end flags and the scratch vector m_tmpPos, and all read the content bounds
 * through ObjectUtil and convert them with Camera.main.
 */
using UnityEngine;

public class BattleCameraCtrl : MonoBehaviour
{
	/// <summary>
	/// Scales a drag delta into a world step; OnDragging multiplies it with zoomSizeCurrent ×
	/// ZoomSpeedCtrl_delta, so drags pan further when zoomed out.
	/// </summary>
	public float m_ScrollSpeed = 0.02f; // drag速度
	private GameObject BaseUI;
	
	/// <summary>
	/// These viewport points convert to world space as the screen's right edge (x) and top edge
	/// (y).
	/// </summary>
	private Vector3 m_InitPos_1_0_0 = new Vector3( 1, 0, 0); // 画面check用
	private Vector3 m_InitPos_1_1_0 = new Vector3( 1, 1, 0); // 画面check用
	
	private enum directionLR
	{
		left,
		right,
		none
	}
	private enum directionUD
	{
		up,
		down,
		none
	}

	public  Vector3	 m_offsetPos;
	public  Vector2	 m_delta;

	public  Vector3		windowPos;
	public ObjectUtil window;
	public  Vector3		windowLeftBottmPosition_viewport;
	public  Vector3		windowRightTopPosition_viewport;
	
	directionLR			scroll_directionLR;
	directionUD			scroll_directionUD;

	/// <summary>
	/// Swipe speeds in world units per second, positive for left or down swipes, decayed every
	/// frame in AutoScroll.
	/// </summary>
	public float		TrnsSpeedLR;
	public float		TrnsSpeedUD;
	public float		TrnsSpeed_disp;

	/// <summary>
	/// An end flag marks that the content edge on that side was snapped to the screen; AutoScroll
	/// won't scroll that way again until a move the opposite way clears it.
	/// </summary>
	public bool			m_leftEndFlag;
	public bool			m_rightEndFlag;
	public bool			m_topEndFlag;
	public bool			m_bottomEndFlag;
	
	directionLR			drag_directionLR;
	directionUD			drag_directionUD;

	public bool			m_DraggingFlg;

	public float		zoomSpeed;
	public float		ZoomSpeedMouse;
	private float		ZoomSpeedCtrl_delta = 0.08f;
	/// <summary>
	/// Mathf.Clamp takes zoomSizeMax (3) as its lower bound and zoomSizeMin (12) as its upper
	/// bound, so the zoom value stays within 3..12.
	/// </summary>
	public float		zoomSizeMin = 12;
	public float		zoomSizeMax = 3;
	public float		zoomSizeCurrent;
	
	/// <summary>
	/// zoomPictchAdd is the per-frame change of zoomSizeCurrent; its starting value of 0.5 is added
	/// even before any input arrives.
	/// </summary>
	public float		zoomSpeedModifier = 1;
	public float		zoomPictchAdd = 0.5f;
	public bool			zoomOnFlag;

	/// <summary>
	/// Scratch vector shared by every method; each use sets the components it needs, and some
	/// branches reset it to zero first.
	/// </summary>
	Vector3 m_tmpPos = Vector3.zero;

	public GUIText label;
	
	void Start()
	{
		// Find returns null when no BaseUI object exists, and the GetComponent call below then
		// throws; its ObjectUtil supplies the content's center and half extents.
		BaseUI = GameObject.Find( "BaseUI" );
		scroll_directionLR = directionLR.none; 
		scroll_directionUD = directionUD.none;

		window = BaseUI.GetComponent<ObjectUtil>();

		// Starts from the camera's real size so that the first clamp works from the actual zoom.
		zoomSizeCurrent = Camera.main.orthographicSize;

		windowPos = transform.position;
	}

	/// <summary>
	/// Paired with OnDisable, so a disabled controller receives no gesture events.
	/// </summary>
	void OnEnable()
	{
		Gesture.onSwipeE +=OnSwipe;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		Gesture.onPinchE += OnPinch;
	}
	void OnDisable()
	{
		Gesture.onSwipeE -= OnSwipe;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		Gesture.onPinchE -= OnPinch;
	}
	
	void Update()
	{
		// スワイプ
		if( Input.touchCount >= 1 ) {
			// Any touch on screen cancels the glide, so putting a finger down stops inertial
			// scrolling at once.
			scroll_directionLR = directionLR.none; 
			scroll_directionUD = directionUD.none;
		}
		
		// AutoScroll clears a direction itself once that edge is reached, which ends the glide on
		// that axis.
		if( scroll_directionLR.Equals( directionLR.left ) ||
			scroll_directionLR.Equals( directionLR.right ) ||
			scroll_directionUD.Equals( directionUD.up ) ||
			scroll_directionUD.Equals( directionUD.down ) )
		{
			AutoScroll();
		}
		ZoomCtrl();
	}
	/// <summary>
	/// Clears swipe and drag directions only; the end flags keep their values.
	/// </summary>
	private void CameraMoveFlgReset()
	{
		scroll_directionLR = directionLR.none; 
		scroll_directionUD = directionUD.none;
		drag_directionLR = directionLR.none; 
		drag_directionUD = directionUD.none;
	}
	private void AutoScroll()
	{
		// This frame's step in world units; its sign follows the swipe, positive for left or down.
		float Horizontal = TrnsSpeedLR * Time.deltaTime;
		float Vertical =  TrnsSpeedUD * Time.deltaTime;
		

		// ------- 減衰 ---------
		TrnsSpeedLR *= 1 - Time.deltaTime * 3;
		// Decay factor is 1 - 3·dt, about 0.95 per frame at 60 fps, so the speed halves in roughly
		// 14 frames.
		TrnsSpeedUD *= 1 - Time.deltaTime * 3;
		
		// Bottom-left corner is the content's center minus half extents, offset by this frame's
		// step; the top-right corner is built the same way with plus.
		m_tmpPos.x = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x - BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + Horizontal;
		m_tmpPos.y = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y - BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + Vertical;
		m_tmpPos.z = 0.0f;
		Vector3 seekLeftBottmPos = m_tmpPos;
		
		m_tmpPos.x = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x + BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + Horizontal;
		m_tmpPos.y = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y + BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + Vertical;
		Vector3 seekRightTopPos = m_tmpPos;
		
		// In viewport space 0..1 spans the screen, so a right edge at x <= 1 would be on screen.
		windowLeftBottmPosition_viewport = Camera.main.WorldToViewportPoint(seekLeftBottmPos);
		windowRightTopPosition_viewport = Camera.main.WorldToViewportPoint(seekRightTopPos);
		
		windowPos = transform.position;
		if( scroll_directionLR.Equals( directionLR.right ) && !m_rightEndFlag) {
			// initPos - hanPosi is the world gap between the screen edge and the predicted content
			// edge, added to the step to close it: with Horizontal -0.5 and a gap of 1,
			// windowPos.x -= 0.5 instead of += 0.5.
			if( windowRightTopPosition_viewport.x <= 1 ) {	//右側
				float initPos = Camera.main.ViewportToWorldPoint ( m_InitPos_1_0_0 ).x;
				m_tmpPos = Vector3.zero;
				m_tmpPos.x = windowRightTopPosition_viewport.x;
				float hanPosi = Camera.main.ViewportToWorldPoint (m_tmpPos).x;
				windowPos.x -= ( ( Horizontal ) + ( initPos - hanPosi ) );
				// Reaching the edge sets the end flag and stops scrolling on this axis.
				m_rightEndFlag = true;	scroll_directionLR = directionLR.none;
			}else{
				windowPos.x -= ( Horizontal );
				// Moving away from the left edge clears its flag, so a later left scroll works
				// again.
				m_leftEndFlag = false;
			}
		} else if( scroll_directionLR.Equals( directionLR.left )  && !m_leftEndFlag) {
			// Mirror of the right case: the left edge snaps once its viewport x is 0 or more.
			if( windowLeftBottmPosition_viewport.x >= 0 ) {			//左側
				float initPos = Camera.main.ViewportToWorldPoint ( Vector3.zero ).x;
				m_tmpPos = Vector3.zero;
				m_tmpPos.x = windowLeftBottmPosition_viewport.x;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).x;
				windowPos.x -= ( ( Horizontal ) + ( initPos - hanPosi ) );
				m_leftEndFlag = true;	scroll_directionLR = directionLR.none;
			}else{
				windowPos.x -= ( Horizontal );
				m_rightEndFlag = false;
			}
		}
		
		// Vertical mirrors horizontal: up tests the top edge (viewport y <= 1), down tests the
		// bottom edge (y >= 0).
		if( scroll_directionUD.Equals( directionUD.up ) && !m_topEndFlag) {
			if( windowRightTopPosition_viewport.y <= 1 ) {		//上側
				float initPos = Camera.main.ViewportToWorldPoint ( m_InitPos_1_1_0 ).y;
				m_tmpPos.x = 1;
				m_tmpPos.y = windowRightTopPosition_viewport.y;
				m_tmpPos.z = 0;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).y;
				windowPos.y -= ( ( Vertical ) + ( initPos - hanPosi ) );
				m_topEndFlag = true;	scroll_directionUD = directionUD.none;
				
			}else{
				windowPos.y -= ( Vertical );
				m_bottomEndFlag = false;
			}
		} else if( scroll_directionUD.Equals( directionUD.down ) && !m_bottomEndFlag) {
			if( windowLeftBottmPosition_viewport.y >= 0 ) {		//下側
				float initPos = Camera.main.ViewportToWorldPoint ( Vector3.zero ).y;
				m_tmpPos = Vector3.zero;
				m_tmpPos.y = windowLeftBottmPosition_viewport.y;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).y;
				windowPos.y -= ( ( Vertical ) + ( initPos - hanPosi ) );
				m_bottomEndFlag = true;	scroll_directionUD = directionUD.none;
			}else{
				windowPos.y -= ( Vertical );
				m_topEndFlag = false;
			}
		}
		
		// Written once after both axes, so the horizontal and vertical corrections combine.
		transform.position = windowPos;
	}
	
	//--------------- zoom ------------
	private void ZoomCtrl()
	{
		
		// 加算分
		zoomSizeCurrent = Mathf.Clamp(zoomSizeCurrent + zoomPictchAdd, zoomSizeMax, zoomSizeMin);//設定された範囲の値にzoomSizeCurrentを修正する
		
		// The step is added every frame, so zoomSizeCurrent keeps moving while the step decays by
		// 1 - 4·dt (about 0.93 per frame at 60 fps). The camera receives the value only on frames
		// where zoomOnFlag is set.
		zoomPictchAdd *= 1-Time.deltaTime*4;
		
		// 拡大処理実施
		if(zoomOnFlag == true) {
			// The size is applied first so that the viewport and world conversions below use the
			// new zoom.
			Camera.main.orthographicSize  = zoomSizeCurrent;

			Vector3 pos = transform.position;
			float windowW = BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf();
			float windowH = BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf();
			Vector3 center  = BaseUI.GetComponent<ObjectUtil>().getCenterPosition();
			// World positions of the screen's bottom-left and top-right corners at the new size.
			Vector3 ULeftBottom   = Camera.main.ViewportToWorldPoint (Vector3.zero);
			Vector3 URightTop  = Camera.main.ViewportToWorldPoint ( m_InitPos_1_1_0 );

			m_tmpPos.x = center.x - windowW;
			m_tmpPos.y = center.y - windowH;
			m_tmpPos.z = pos.z;
			// Content corners in viewport space; values inside 0..1 mean that edge is now visible.
			Vector3 MLeftBottom   = Camera.main.WorldToViewportPoint (m_tmpPos );
			m_tmpPos.x = center.x + windowW;
			m_tmpPos.y = center.y + windowH;
			m_tmpPos.z = pos.z;
			Vector3 MRightTop  = Camera.main.WorldToViewportPoint (m_tmpPos );
			
			m_tmpPos.x = MLeftBottom.x;
			m_tmpPos.y = MLeftBottom.y;
			m_tmpPos.z = 0; 
			// World difference between each screen corner and the matching content corner, used as
			// the shift that realigns them.
			Vector3 newLeftBottomPos   = ULeftBottom  - Camera.main.ViewportToWorldPoint (m_tmpPos);
			m_tmpPos.x = MRightTop.x;
			m_tmpPos.y = MRightTop.y;
			m_tmpPos.z = 0; 
			Vector3 newRightTopPos = URightTop - Camera.main.ViewportToWorldPoint (m_tmpPos); //ワールド座標系の差分
			
			
			// Left is tested before right and bottom before top, so each axis gets at most one
			// correction even when both of its edges show.
			if 		( MLeftBottom.x  > 0 ) {	// 左下横判定
				m_tmpPos.x = pos.x - newLeftBottomPos.x;	m_tmpPos.y = pos.y;	m_tmpPos.z = pos.z;
				pos		   = m_tmpPos;			m_leftEndFlag   = true;
			}
			else if ( MRightTop.x < 1 ) {	// 右上横判定
				m_tmpPos.x = pos.x - newRightTopPos.x;	m_tmpPos.y = pos.y;	m_tmpPos.z = pos.z;
				pos        = m_tmpPos;				m_rightEndFlag  = true;
			}
			if 		( MLeftBottom.y  > 0 ) {   // 左下縦判定
				m_tmpPos.x = pos.x;	m_tmpPos.y = pos.y - newLeftBottomPos.y;	m_tmpPos.z = pos.z;
				pos        = m_tmpPos;	m_bottomEndFlag = true;
			}
			else if ( MRightTop.y < 1 ) {	// 右上縦判定
				m_tmpPos.x = pos.x;	m_tmpPos.y = pos.y - newRightTopPos.y;	m_tmpPos.z = pos.z;
				pos        = m_tmpPos;	m_topEndFlag = true;
			}
			// The flag clears after one application; wheel input below can set it again, and that
			// takes effect on the next frame's call.
			transform.position = pos;
			
			// 拡大処理初期化
			zoomOnFlag = false;
		}
		
		
		// マウススクロール量が標準値を超えたら拡大処理
		ZoomSpeedMouse += Input.GetAxis ("Mouse ScrollWheel") * zoomSpeedModifier;
		
		// Wheel input accumulates and decays, so one movement past 0.1 drives zoom over several
		// frames. An accumulated 0.4 gives a step of 0.2 and stays above 0.1 for about 20 frames
		// at 60 fps. Positive values enlarge orthographicSize.
		if(ZoomSpeedMouse > 0.1) {
		zoomPictchAdd = 0.5f;
		zoomPictchAdd *= ZoomSpeedMouse;
		zoomOnFlag = true;
		} else if(ZoomSpeedMouse < -0.1) {
		zoomPictchAdd = -0.5f;
		zoomPictchAdd *= -ZoomSpeedMouse;
		zoomOnFlag = true;
		}

		// マウススクロール量を減衰
		ZoomSpeedMouse *= 1-Time.deltaTime*4;
	}
	
	private void OnSwipe(SwipeInfo sw)
	{
		// Drag directions are cleared before the pause and lock checks, so they reset even when
		// the swipe is ignored.
		drag_directionLR = directionLR.none;
		drag_directionUD = directionUD.none;
		
		// ゲーム状態チェック
		if( MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg ) { return; }
		
		// ワールドマップ背景スクロールロック状態チェック
		if( MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg ) { return; }
		
		// スワイプ量を設定
		float speed = Mathf.Min( sw.speed * 0.008f, 1000.0f );
		
		// 横スワイプ
		if( sw.direction.x > 0.0f ) {
			// Speed is sw.speed × 0.008, capped at 1000 (sw.speed 2000 gives 16). A positive
			// direction.x stores a positive speed with direction left.
			TrnsSpeedLR = speed;
			scroll_directionLR = directionLR.left;
		} else if( sw.direction.x < 0.0f ) {
			TrnsSpeedLR = -speed;
			scroll_directionLR = directionLR.right;
		}
		// 縦スワイプ
		if( sw.direction.y > 0.0f ) {
			TrnsSpeedUD = speed;
			scroll_directionUD = directionUD.down;
		} else if( sw.direction.y < 0.0f ) {
			TrnsSpeedUD = -speed;
			scroll_directionUD = directionUD.up;
		}
		
		// 短い移動の場合は縦横移動させない
		if( Mathf.Abs( sw.startPoint.x - sw.endPoint.x ) < 80 ) {
			// A swipe covering under 80 screen units horizontally or 60 vertically drops that
			// axis, so a mostly vertical swipe doesn't also scroll sideways.
			scroll_directionLR = directionLR.none; // none
		}
		if( Mathf.Abs( sw.startPoint.y - sw.endPoint.y ) < 60 ) {
			scroll_directionUD = directionUD.none; // none
		}
	}
	
	private void OnDraggingStart(DragInfo dragInfo)
	{
		m_DraggingFlg = true;
		
		// Starting a drag stops any swipe glide that is running.
		CameraMoveFlgReset();
	
		// Offset in world space from the pointer to the BaseUI object; touch drags use the first
		// touch and mouse drags use the cursor.
		if(!dragInfo.isMouse)
							{	m_offsetPos = window.gameObject.transform.position
												- Camera.main.ScreenToWorldPoint(Input.touches[0].position); }
		else				{	m_offsetPos = window.gameObject.transform.position
		                                        - Camera.main.ScreenToWorldPoint( Input.mousePosition ); }
	}
	
	private void OnDragging(DragInfo dragInfo)
	{
		// 操作停止状態の場合は処理を行わない
		if( MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg ) { return; }
		
		// windowPos gets the drag's screen position here; AutoScroll reassigns it from
		// transform.position before using it.
		m_delta = dragInfo.delta;
		windowPos = dragInfo.pos;
		Vector3 pos = transform.position;
		// The step scales with zoom: a 50-unit delta gives 12 × 0.08 × 0.02 × 50 = 0.96 at size 12
		// but 0.24 at size 3.
		float adjust = ( zoomSizeCurrent ) * ZoomSpeedCtrl_delta;
		float Horizontal = adjust * m_ScrollSpeed * dragInfo.delta.x;
		float Vertical   = adjust * m_ScrollSpeed * dragInfo.delta.y;
		
		if( MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg ) { 
			return; 
		}
		
		//--------------------------------------------------------------------------------
		// スクロールのトリガー判定
		//--------------------------------------------------------------------------------
		m_tmpPos.x = dragInfo.pos.x;
		m_tmpPos.y = transform.position.y;
		m_tmpPos.z = -10;
		Vector3 dispOriginPos = Camera.main.ScreenToWorldPoint( m_tmpPos );

		drag_directionLR = directionLR.none; 
		drag_directionUD = directionUD.none; 
		
		// A negative delta.x maps to right, matching OnSwipe's sign convention.
		if( m_delta.x < 0 )			{	//右方向へドラッグ
			drag_directionLR = directionLR.right;
		}else if( m_delta.x > 0 )	{	//左方向へドラッグ
			drag_directionLR = directionLR.left;
		}
		if( m_delta.y < 0 )			{	//上方向へドラッグ
			drag_directionUD = directionUD.up;
		}else if( m_delta.y > 0 )	{	//下方向へドラッグ
			drag_directionUD = directionUD.down;
		}

		//ドラッグ方向が検出できない場合スクロールしない
		if( drag_directionLR.Equals( directionLR.none ) &&
		   drag_directionUD.Equals( directionUD.none ) ) {
			return;
		}

		//--------------------------------------------------------------------------------
		// スクロールのトリガー判定
		//--------------------------------------------------------------------------------
		m_tmpPos.x = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x - BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + Horizontal;
		m_tmpPos.y = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y - BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + Vertical;
		m_tmpPos.z = 0.0f;
		Vector3 seekLeftBottmPos = m_tmpPos;
		
		m_tmpPos.x = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x + BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + Horizontal;
		m_tmpPos.y = BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y + BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + Vertical;
		m_tmpPos.z = 0.0f;
		Vector3 seekRightTopPos = m_tmpPos;
		
		windowLeftBottmPosition_viewport = Camera.main.WorldToViewportPoint(seekLeftBottmPos);
		windowRightTopPosition_viewport = Camera.main.WorldToViewportPoint(seekRightTopPos);
		
		//---------------------------------------------------------
		// サイドオーバー対策 画面外に行かないように
		//---------------------------------------------------------
		if( drag_directionLR.Equals( directionLR.right ) ){	// 右側
			
			float windowRightTop = windowRightTopPosition_viewport.x;
			// Unlike AutoScroll, snapping here sets no end flag, so every drag event tests the
			// edge again.
			if( windowRightTop <= 1 ) {
				
				float initPos = Camera.main.ViewportToWorldPoint ( m_InitPos_1_0_0 ).x;
				m_tmpPos = Vector3.zero;
				m_tmpPos.x = windowRightTop;
				float hanPosi = Camera.main.ViewportToWorldPoint (m_tmpPos).x;
				pos.x -= ( ( Horizontal ) + ( initPos - hanPosi ) );
				
			}
			else {
				pos.x -= ( Horizontal );
				// As in AutoScroll, moving away from one side clears the opposite end flag.
				m_leftEndFlag = false;
			}
		}
		if( drag_directionLR.Equals( directionLR.left ) ){	// 左側
			float windowLeftBottm = windowLeftBottmPosition_viewport.x;
			if( windowLeftBottm >= 0 ) {
				
				float initPos = Camera.main.ViewportToWorldPoint ( Vector3.zero ).x;
				m_tmpPos = Vector3.zero;
				m_tmpPos.x = windowLeftBottm;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).x;
				pos.x -= ( ( Horizontal ) + ( initPos - hanPosi ) );
			}
			else {
				pos.x -= ( Horizontal );
				m_rightEndFlag = false;
			}
		}

		if( drag_directionUD.Equals( directionUD.up ) ){	// 上側
			float windowRightTop = windowRightTopPosition_viewport.y;
			if( windowRightTop <= 1 ) {
				
				float initPos = Camera.main.ViewportToWorldPoint ( m_InitPos_1_1_0 ).y;
				m_tmpPos = Vector3.zero;
				m_tmpPos.y = windowRightTop;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).y;
				pos.y -= ( ( Vertical ) + ( initPos - hanPosi ) );
				
			}
			else {
				pos.y -= ( Vertical );
				m_bottomEndFlag = false;
			}
		}
		if( drag_directionUD.Equals( directionUD.down ) ){	// 下側
			float windowLeftBottm = windowLeftBottmPosition_viewport.y;
			if( windowLeftBottm >= 0 ) {
				
				float initPos = Camera.main.ViewportToWorldPoint ( Vector3.zero ).y;
				m_tmpPos = Vector3.zero;
				m_tmpPos.y = windowLeftBottm;
				float hanPosi = Camera.main.ViewportToWorldPoint ( m_tmpPos ).y;
				pos.y -= ( ( Vertical ) + ( initPos - hanPosi ) );
			}
			else {
				pos.y -= ( Vertical );
				m_topEndFlag = false;
			}
		}
		transform.position = pos;
	}
	
	private void OnDraggingEnd(DragInfo dragInfo)
	{
		m_DraggingFlg = false;
		drag_directionLR = directionLR.none; 
		drag_directionUD = directionUD.none;
	}

	private void OnPinch(PinchInfo pinfo)
	{
		// ゲーム状態チェック
		if( MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg ) { return; }
		
		// Resyncs with the camera, discarding any drift ZoomCtrl added while no zoom was being
		// applied.
		zoomSizeCurrent = Camera.main.orthographicSize;
		// A magnitude of 10 gives 10 × 0.07 × 0.5 = 0.35 as the next step; positive magnitudes
		// enlarge orthographicSize.
		zoomSpeed = pinfo.magnitude * 0.07f;  // 倍率
		zoomSpeed *= 0.5f;
		
		if(pinfo.magnitude < 0) {
			zoomPictchAdd = zoomSpeed;
		}else{
			zoomPictchAdd = zoomSpeed;
		}
		// ZoomCtrl applies the step on its next run and then clears the flag.
		zoomOnFlag = true;
	}
};
