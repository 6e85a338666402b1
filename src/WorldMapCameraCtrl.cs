/*
 * Pans and zooms the world map view from Gesture swipe, drag and pinch events and the mouse wheel,
 * keeping the view inside the map whose center and half-size come from the ObjectUtil on the
 * BaseUI object. A swipe only stores a direction and a speed, which Update hands to AutoScroll
 * each frame as a slowing glide; a drag moves this transform at once on each event. Pinch and
 * wheel store a zoom step that ZoomCtrl applies in Update. The four end flags are shared: scroll
 * edges and zoom corrections set them, and a swipe clears them.
 */
using UnityEngine;


//カメラを移動させるスクリプト


public class WorldMapCameraCtrl : MonoBehaviour {

	/// <summary>
	/// Found by name in Start; AutoScroll, ZoomCtrl and OnDragging read the map bounds from its
	/// ObjectUtil each time they run.
	/// </summary>
	GameObject BaseUI;								//マップのコンポーネント情報の格納オブジェクト
	public Vector3 m_offsetPos;						//ドラッグ調整オフセット値
	public Vector2 m_delta;							//カメラ移動用の移動量保持ベクトル

	public Vector3 windowPos;						//カメラの座標情報

	/// <summary>
	/// Assigned from BaseUI in Start; OnDraggingStart uses its position for the drag offset, while
	/// the bounds code looks the component up again.
	/// </summary>
	public ObjectUtil window;						//重要！！マップオブジェクトのコンポーネント情報取得用オブジェクト

	//カメラ移動範囲判定用
	public Vector3 windowLeftBottmPosition_viewport,	//スクロール時のウィンドウ左下座標
					windowRightTopPosition_viewport;	//スクロール時のウィンドウ右上座標

//--------スクロール用変数--------

	//スクロール方向用
	enum directionLR{ left, right, none }
	enum directionUD{ up, down, none }
	/// <summary>
	/// Set by OnSwipe and cleared by a touch, a pinch, a drag start, a battle window lock or
	/// reaching a map edge; while either is set, Update calls AutoScroll every frame.
	/// </summary>
	directionLR scroll_directionLR;
	directionUD scroll_directionUD;

	//ジェスチャースクロール処理に使う移動値ら
	public float 	TrnsSpeedLR,	//左右の移動量　
					TrnsSpeedUD,	//上下の移動量
					TrnsSpeed_disp;
	
	//終端フラグ
	public bool 	m_leftEndFlag,
			m_rightEndFlag,
			m_topEndFlag,
			m_bottomEndFlag;

//--------ドラッグ用変数--------

	//カメラドラッグ処理用
	directionLR drag_directionLR;
	/// <summary>
	/// Recomputed on every OnDragging call from the sign of the drag delta, and cleared on swipe,
	/// drag start and drag end.
	/// </summary>
	directionUD drag_directionUD;

	public bool m_DraggingFlg;	//オブジェクトの使用状態判定用
	
	//ドラッグでの座標取得用変数
	public float	m_ScrollSpeed = 0.01f;	//イメージとして、2なら重い。0.5ならちょい軽い、0.1なら軽い
									//遠くに行くほど軽くする為に調整済み

//--------ズーム用変数---------

	//ズーム用のカメラズームで使用
	public float	zoomSpeed, //ズーム速度。
					ZoomSpeedMouse;
	
	/// <summary>
	/// zoomSizeMin (11) is the largest orthographic size, reached when fully zoomed out, and
	/// zoomSizeMax (2) the smallest; Clamp in ZoomCtrl uses 2 as its lower and 11 as its upper
	/// bound.
	/// </summary>
	public float	zoomSizeMin = 11f,	//最大ズームアウト
					zoomSizeMax =  2f;	//最大ズームイン

	/// <summary>
	/// Resynced from the camera's orthographic size at the end of every Update and on each pinch,
	/// so a step ZoomCtrl adds only sticks in frames where zoomOnFlag lets it reach the camera.
	/// </summary>
	public float zoomSizeCurrent,		//現在のカメラ位置のズームサイズ

				 zoomSpeedModifier = 1f,//ズーム速度修正値
				 zoomPictchAdd = 0.5f;	//ズーム加速度用

	/// <summary>
	/// Raised by OnPinch or by enough wheel movement, and lowered by ZoomCtrl right after it writes
	/// the new size and corrects the position.
	/// </summary>
	public bool  zoomOnFlag;
	
//--------その他--------

	public float m_ScrollPitch = 3f,
				m_ZoomSpeedCtrl;		//ズーム値に応じたドラッグ速度係数

	public Vector3 m_TouchStartPos;	//ドラッグ開始時のタッチ位置（ワールド座標）
	public Vector2 m_TouchtPos;
	public Vector2 m_DragPos;		//ドラッグ位置

	public GUIText label;	//座標確認用

	//移動速度を調整するための変数
	private float ZoomSpeedCtrl_delta = 0.08f;	//移動速度の微調整（小さくすると遅くなる）

	/// <summary>
	/// Reads the starting zoom and position before CameraCurrentStageZoomIn starts its two-second
	/// tweens; Update then keeps zoomSizeCurrent following the tweened size.
	/// </summary>
	void Start () {

		BaseUI = GameObject.Find("BaseUI");
		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;

		window = BaseUI.GetComponent<ObjectUtil>();

		//現在のカメラ位置のズーム情報取得
		zoomSizeCurrent = Camera.main.orthographicSize;
		windowPos = gameObject.transform.position;

		//マップに入った時にカメラズームするように
		CameraCurrentStageZoomIn();
	}//Start_

	/// <summary>
	/// Each subscription here has a matching removal in OnDisable, so a disabled or destroyed
	/// component stops receiving gesture events; a new handler must be added to both.
	/// </summary>
	void OnEnable(){
		Gesture.onSwipeE += OnSwipe;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
		Gesture.onPinchE += OnPinch;
	}

	void OnDisable(){
		Gesture.onSwipeE -= OnSwipe;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
		Gesture.onPinchE -= OnPinch;
	}

	/// <summary>
	/// The glide is cancelled by a touch or a battle window lock before AutoScroll could run, and
	/// zoomSizeCurrent is resynced only after ZoomCtrl has used it.
	/// </summary>
	void Update(){

		//タッチ数を判定してドラッグ判定の継続を調査
		if(Input.touchCount >= 1){
			// Any finger on the screen stops a swipe glide in the same frame.
			scroll_directionLR = directionLR.none;
			scroll_directionUD = directionUD.none;
		}

		// While the battle window lock flag is up, both drag and scroll directions are cleared
		// every frame, so no glide continues.
		if(MonoSingleton<GlobalDataManager>.Instance.g_BattleData.isBattleWindowLockFlg){
			CameraMoveFlgRest();	//カメラ移動フラグ解除
		}
		
		if( scroll_directionLR.Equals(directionLR.left) || scroll_directionLR.Equals(directionLR.right) || 
			scroll_directionUD.Equals(directionUD.up) ||   scroll_directionUD.Equals(directionUD.down) )
		{
			AutoScroll();
		}

		ZoomCtrl();
		//ズーム現在位置を更新
		zoomSizeCurrent = Camera.main.orthographicSize;

	}//Update_


	/// <summary>
	/// Clears drag and scroll directions but leaves speeds, end flags and zoom untouched; a new
	/// swipe must set a direction before AutoScroll runs again.
	/// </summary>
	private void CameraMoveFlgRest(){

		drag_directionLR = directionLR.none;
		drag_directionUD = directionUD.none;

		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;
	}//CameraMoveFlgRest_



//--------------------オートスクロール---------------
	private void AutoScroll(){

		// This frame's step is speed times frame time, taken before the decay; each frame then
		// scales speed by 1 - 2·deltaTime, so at deltaTime 0.02 it drops 4% per frame and keeps
		// about 13% after one second.
		float tmp_speedLR  = TrnsSpeedLR * Time.deltaTime,
			  tmp_speedUD = TrnsSpeedUD * Time.deltaTime;

		TrnsSpeedLR *= (1 - Time.deltaTime * 2);	//スワイプ移動の速度を徐々に落とす
		TrnsSpeedUD *= (1 - Time.deltaTime * 2);

		// The map corners are offset by this frame's step and converted with the current camera,
		// which gives where the map edges would sit on screen once the camera has moved by the
		// step.
		Vector3 windowLeftBottmPosition_world = new Vector3(BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x - BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + tmp_speedLR,
															BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y - BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + tmp_speedUD,
															0.0f),

				windowRightTopPosition_world = new Vector3(BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x + BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf() + tmp_speedLR , 
														   BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y + BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf() + tmp_speedUD,
														   0.0f);
		
		windowLeftBottmPosition_viewport = Camera.main.WorldToViewportPoint(windowLeftBottmPosition_world);
		windowRightTopPosition_viewport  = Camera.main.WorldToViewportPoint(windowRightTopPosition_world);
		
		// Starts from the current transform, so only this frame's step and any edge correction are
		// applied.
		windowPos = gameObject.transform.position;

		//指が左方向に進む（カメラはドラッグ時逆に移動するから右方向）
		if(	scroll_directionLR.Equals(directionLR.right) && !m_rightEndFlag){

			//マウス位置の上限判定
			if(windowRightTopPosition_viewport.x <= 1.0f){
				
				// The map's right edge would land at or inside the screen's right edge, so the
				// move is cut by the world gap between the two: a step of 0.5 with a gap of 0.3
				// moves the camera 0.2. The end flag then blocks right scrolling until the next
				// swipe, and the horizontal glide ends.
				float tmp_RightEnd = Camera.main.ViewportToWorldPoint(new Vector3( 1.0f , 0.0f , 0.0f)).x,
					 tmp_ViewPtsRightEnd = Camera.main.ViewportToWorldPoint(new Vector3( windowRightTopPosition_viewport.x , 0.0f , 0.0f)).x;

				windowPos.x -= tmp_speedLR + (tmp_RightEnd - tmp_ViewPtsRightEnd);
				
				m_rightEndFlag = true;
				scroll_directionLR = directionLR.none;
			}else{
				windowPos.x -= tmp_speedLR;
				// Moving freely right means the map is no longer at its left end.
				m_leftEndFlag = false;
			}
		}
		//指が右方向に進む（カメラはドラッグ時逆に移動するから左方向）
		else if(scroll_directionLR.Equals(directionLR.left) && !m_leftEndFlag){

			//マウス位置の上限判定
			if(windowLeftBottmPosition_viewport.x >= 0.0f){
				
				// Mirror of the right edge case, removing the gap between the screen's left edge
				// and the map's left edge so the two meet.
				float tmp_LeftEnd = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , 0.0f , 0.0f)).x,
					 tmp_ViewPtsLeftEnd = Camera.main.ViewportToWorldPoint(new Vector3( windowLeftBottmPosition_viewport.x , 0.0f , 0.0f)).x;

				windowPos.x -= tmp_speedLR + (tmp_LeftEnd - tmp_ViewPtsLeftEnd);
				
				m_leftEndFlag = true;
				scroll_directionLR = directionLR.none;
			}else{
				windowPos.x -= tmp_speedLR;
				m_rightEndFlag = false;
			}	
		}


		//上方向に移動
		if( scroll_directionUD.Equals(directionUD.up) && !m_topEndFlag){
			//マウス位置の上限判定
			if(windowRightTopPosition_viewport.y <= 1.0f){
				
				// Same correction on the vertical axis using the map's top edge; only the y values
				// of the converted points are compared.
				float tmp_TopEnd = Camera.main.ViewportToWorldPoint(new Vector3( 1.0f , 1.0f , 0.0f)).y,
					 tmp_ViewPtsTopEnd = Camera.main.ViewportToWorldPoint(new Vector3( 1.0f , windowRightTopPosition_viewport.y , 0.0f)).y;

				windowPos.y -= tmp_speedUD + (tmp_TopEnd - tmp_ViewPtsTopEnd);
				
				m_topEndFlag = true;
				scroll_directionUD = directionUD.none;
			}else{
				windowPos.y -= tmp_speedUD;
				m_bottomEndFlag = false;
			}
		}
		//下方向に移動
		else if(scroll_directionUD.Equals(directionUD.down) && !m_bottomEndFlag){
			
			//マウス位置の上限判定
			if(windowLeftBottmPosition_viewport.y >= 0.0f){
				
				// Same correction against the map's bottom edge.
				float tmp_BottomEnd = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , 0.0f , 0.0f)).y,
					 tmp_ViewPtsBottomEnd = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , windowLeftBottmPosition_viewport.y , 0.0f)).y;

				windowPos.y -= tmp_speedUD + (tmp_BottomEnd - tmp_ViewPtsBottomEnd);
				
				m_bottomEndFlag = true;
				scroll_directionUD = directionUD.none;
			}else{
				windowPos.y -= tmp_speedUD;
				m_topEndFlag = false;
			}
		}

		// Written once after both axes, so one frame can move horizontally and vertically
		// together.
		transform.position = windowPos;
	}//AutoScroll_

	
	private void ZoomCtrl(){

		// zoomSizeCurrent advances and zoomPictchAdd decays every frame, but the camera only takes
		// the new size when zoomOnFlag is up; in other frames Update copies the camera size back
		// and the advance is lost. For example, size 5 with a step of 0.5 becomes 5.5, while 10.8
		// with the same step clamps to 11.
		zoomSizeCurrent = Mathf.Clamp( zoomSizeCurrent + zoomPictchAdd,zoomSizeMax,zoomSizeMin);

		// At deltaTime 0.016 the step keeps about 94% each frame.
		zoomPictchAdd *= ( 1f - Time.deltaTime * 4f );

		if(zoomOnFlag){
			Camera.main.orthographicSize = zoomSizeCurrent;

			//ズームした際にマップからはみ出したカメラを元に戻す。
			Vector3 pos = transform.position;

			// After the size changes, the map corners are converted to viewport space: a left or
			// bottom corner above 0, or a right or top corner below 1, means the map no longer
			// covers the screen on that side.
			float objectWidthHerf = BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf();
			float objectHightHerf = BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf();
			Vector3 objectPosition = BaseUI.GetComponent<ObjectUtil>().getCenterPosition();


			//ズーム行った際の。ズームされたオブジェクトのビューポート内の値
			Vector3 LeftBottomPos_world = Camera.main.ViewportToWorldPoint(new Vector3(0.0f,0.0f,0.0f));	//左下赤のワールド座標
			Vector3 RightTopPos_world = Camera.main.ViewportToWorldPoint(new Vector3(1.0f,1.0f,0.0f));		//右上赤のワールド座標

			Vector3 windowLeftBottomPosition  = Camera.main.WorldToViewportPoint(new Vector3(objectPosition.x - objectWidthHerf, 
																							 objectPosition.y - objectHightHerf, 
																							 pos.z)),	//左下青色ビューポート座標
					windowRightTopPosition = Camera.main.WorldToViewportPoint(new Vector3(objectPosition.x + objectWidthHerf, 
																						  objectPosition.y + objectHightHerf, 
																						  pos.z));	//右上青色ビューポート座標

			// Each vector runs from the map corner to the matching screen corner in world units;
			// subtracting it from the camera position slides that screen corner onto the map
			// corner. Only one side per axis is corrected, left before right and bottom before
			// top, and the matching end flag stops AutoScroll in that direction.
			Vector3 LeftBottomAssistPos = LeftBottomPos_world - Camera.main.ViewportToWorldPoint(new Vector3(windowLeftBottomPosition.x,  
																											 windowLeftBottomPosition.y,  
																	 										 0.0f)),		//左下赤座標から左下青へのベクトル
					RightTopAssistPos = RightTopPos_world - Camera.main.ViewportToWorldPoint(new Vector3(windowRightTopPosition.x, 
																										 windowRightTopPosition.y, 
																										 0.0f));		//右上赤座標から右上青へのベクトル	

			//左右に関しての調整
			//横たて関係なく、カメラは真ん中に配置されているから片方がはみ出ていたら反対側もはみ出している状態
			//一方が移動したら他方も移動する。
			if(windowLeftBottomPosition.x > 0.0f){
				//座標位置そのままだとはみ出しているので、カメラをベクトルからずらす座標変換を取る。
				pos = new Vector3(pos.x - LeftBottomAssistPos.x, pos.y, pos.z);
				m_leftEndFlag = true;
			}else if(windowRightTopPosition.x < 1f){
				pos = new Vector3(pos.x - RightTopAssistPos.x, pos.y, pos.z);
				m_rightEndFlag = true;
			}
				
			//上下に関しての調整
			if(windowLeftBottomPosition.y > 0.0f){
				pos = new Vector3(pos.x, pos.y - LeftBottomAssistPos.y, pos.z);
				m_bottomEndFlag = true;
				Debug.Log ("D***********************************:");
				Debug.Log ("windowLeftBottomPosition.y =" + windowLeftBottomPosition.y);
				Debug.Log ("LeftBottomAssistPos.y=" + LeftBottomAssistPos.y);
				Debug.Log ("pos.x=" + pos.y);
				Debug.Log ("LeftBottomPos_world.x =" + LeftBottomPos_world.y);
			}else if(windowRightTopPosition.y < 1f){
				pos = new Vector3(pos.x, pos.y - RightTopAssistPos.y, pos.z);
				m_topEndFlag = true;
				Debug.Log ("U***********************************:");
				Debug.Log ("windowRightTopPosition.y =" + windowRightTopPosition.y);
				Debug.Log ("RightTopAssistPos.y=" + RightTopAssistPos.y);
				Debug.Log ("pos.x=" + pos.y);
				Debug.Log ("RightTopPos_world.x =" + RightTopPos_world.y);
			}

			//補正した位置情報をトランスフォームに返す。
			transform.position = pos;
			// Cleared after one correction, so a pinch zooms by one step per event, while the
			// wheel keeps raising the flag as long as its accumulated value stays past ±0.1.
			zoomOnFlag = false;

		}//zoomOnFlagifend_



		// Wheel input accumulates here and decays by 4·deltaTime per frame; past ±0.1 it sets a
		// step of half its value, e.g. 0.3 gives 0.15 and -0.3 gives -0.15, and a positive step
		// enlarges the orthographic size, zooming out.
		ZoomSpeedMouse += Input.GetAxis("Mouse ScrollWheel") * zoomSpeedModifier;
		
		//ホイール量が0.1を超えたらズームさせる
		if(ZoomSpeedMouse > 0.1){
			zoomPictchAdd = 0.5f;
			zoomPictchAdd *= ZoomSpeedMouse;
			zoomOnFlag = true;
		
		}else if(ZoomSpeedMouse < -0.1){		
			zoomPictchAdd = -0.5f;
			zoomPictchAdd *= -ZoomSpeedMouse;
			zoomOnFlag = true;
		}

		ZoomSpeedMouse *= ( 1f - Time.deltaTime * 4f);

	}//ZoomCtrl_

//スワイプによるスクロール処理
	private void OnSwipe( SwipeInfo sw ){

		//フリック方向をキャンセル
		drag_directionLR = directionLR.none;
		drag_directionUD = directionUD.none;

		//ポーズフラグに反応させる
		if(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg){
			// A paused swipe returns after only the drag directions are cleared, so end flags and
			// any running glide stay as they were.
			return;	//メニュー表示中は処理を行わない
		}

		// A new swipe may scroll toward an end again, since a drag or zoom may have left it.
		m_leftEndFlag = m_rightEndFlag = m_topEndFlag = m_bottomEndFlag = false;

		// Swipe speed is scaled by 0.008 and capped at 1000, e.g. a speed of 1500 starts the glide
		// at 12 world units per second.
		float tmp_speedFlick = Mathf.Min(sw.speed * 0.008f,1000);

		// A finger moving right gives a positive speed, which AutoScroll subtracts, so the camera
		// moves left and the map follows the finger; the vertical axis works the same way.
		if(sw.direction.x > 0){
			TrnsSpeedLR = tmp_speedFlick;
			scroll_directionLR = directionLR.left;
		}//left
		else if(sw.direction.x < 0){	
			TrnsSpeedLR = -tmp_speedFlick;
			scroll_directionLR = directionLR.right;
		}

		if(sw.direction.y > 0){
			TrnsSpeedUD = tmp_speedFlick;
			scroll_directionUD = directionUD.down;
		}
		else if(sw.direction.y < 0){	
			TrnsSpeedUD = -tmp_speedFlick;
			scroll_directionUD = directionUD.up;
		}

		//ドラッグの長さが１６０ピクセル以上なかったらスクロールしないように
		if( Mathf.Abs(sw.startPoint.x - sw.endPoint.x)  < 160 ){
			scroll_directionLR = directionLR.none;
		}
		if( Mathf.Abs(sw.startPoint.y - sw.endPoint.y)  < 160 ){
			scroll_directionUD = directionUD.none;
		}

	}//OnSwipe_


	private void OnMouseDown(){
		Debug.Log("mouse click!!");
	}//OnMouseDown_


	/// <summary>
	/// Cancels any glide through CameraMoveFlgRest, then records the world-space offset from the
	/// map object to the pointer, read from the first touch or the mouse as DragInfo.isMouse says,
	/// and the drag's start point.
	/// </summary>
	private void OnDraggingStart( DragInfo dragInfo ){
		
		m_DraggingFlg = true;
		CameraMoveFlgRest();
		//クリックした位置とオブジェクト座標のオフセットを取得する
		if( !dragInfo.isMouse ){
			m_offsetPos = window.transform.position - Camera.main.ScreenToWorldPoint(Input.touches[0].position);
		}else{
			m_offsetPos = window.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}
		m_TouchStartPos = Camera.main.ScreenToWorldPoint(new Vector3 (dragInfo.pos.x, dragInfo.pos.y, 0.0f));

	}//OnDraggingStart_


	private void OnDragging( DragInfo dragInfo ){

		// These fields are updated before the pause check, so they follow the pointer even while
		// paused; only camera movement is skipped. windowPos here holds the drag's screen
		// position.
		m_delta = dragInfo.delta;
		windowPos = dragInfo.pos;

		//スケール用ワールド座標取得
		Vector3 tmp_pos = transform.position;

		m_DragPos = dragInfo.pos;	
		//カメラ移動のベクトル速度を取得.ズーム値が大きいほど値が大きくなるように調整
		m_ZoomSpeedCtrl = ( zoomSizeCurrent - zoomSizeMax + 0.5f) / ScrollAdjustment(zoomSizeCurrent) * zoomSizeCurrent * ZoomSpeedCtrl_delta;
		//ドラッグによるカメラの移動量を取得。ズームレベルに応じて変化させる。
		float tmp_drag_move_x_viewport = m_ZoomSpeedCtrl * m_ScrollSpeed * dragInfo.delta.x;
		float tmp_drag_move_y_viewport = m_ZoomSpeedCtrl * m_ScrollSpeed * dragInfo.delta.y;

		//条件下処理
		if(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg){
			return;	//メニュー表示中は処理を行わない		
		}		
		Vector3 mousePosition = Camera.main.ScreenToWorldPoint( new Vector3( dragInfo.pos.x,this.transform.position.y,-10.0f));

		drag_directionLR = directionLR.none;
		drag_directionUD = directionUD.none;

		//指が左方向に進む（カメラはドラッグ時逆に移動するから右方向）
		if(m_delta.x < 0.0f){
			drag_directionLR = directionLR.right;
		}
		//指が右方向に進む（カメラはドラッグ時逆に移動するから左方向）
		else if(m_delta.x > 0.0f){
			drag_directionLR = directionLR.left;
		}

		//上方向に移動時
		if(m_delta.y < 0.0f){
			drag_directionUD = directionUD.up;
		}
		//下方向に移動
		else if(m_delta.y > 0.0f){
			drag_directionUD = directionUD.down;
		}

		//上下左右移動なし
		if(drag_directionLR.Equals(directionLR.none) && drag_directionUD.Equals(directionUD.none)){
			return;	//終了
		}

		// As in AutoScroll, the map corners are shifted by this event's move to test where its
		// edges would land, but hitting an edge here sets no end flag, so each drag event tests
		// again.
		Vector3 windowLeftBottmPosition_world = new Vector3(BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x - BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf()  + tmp_drag_move_x_viewport,	//ドラッグによる移動で、カメラがマップを抜けて行ったらストップするためのコード
															BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y - BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf()  + tmp_drag_move_y_viewport,		//実際の移動は、テンポラリにした数値と元の座標数値の差を取ることで実現。
															0.0f),
															
				windowRightTopPosition_world = new Vector3(BaseUI.GetComponent<ObjectUtil>().getCenterPosition().x + BaseUI.GetComponent<ObjectUtil>().getObjectWidthHerf()  + tmp_drag_move_x_viewport ,
														     BaseUI.GetComponent<ObjectUtil>().getCenterPosition().y + BaseUI.GetComponent<ObjectUtil>().getObjectHightHerf()  + tmp_drag_move_y_viewport,
															 0.0f);
		
		//確定した座標を元に上下左右のドラッグが可能かの判定。
		windowLeftBottmPosition_viewport = Camera.main.WorldToViewportPoint(windowLeftBottmPosition_world);
		windowRightTopPosition_viewport  = Camera.main.WorldToViewportPoint(windowRightTopPosition_world);

		//指が左方向に進む（カメラはドラッグ時逆に移動するから右方向）
		if(drag_directionLR.Equals(directionLR.right)){
				
			// If the map's right edge would reach the screen, the move is reduced by the remaining
			// gap so the edges meet; the left, top and bottom cases below work the same way.
			float windowRightTopPosition_viewport_tx = windowRightTopPosition_viewport.x;
			
			//マウス位置の上限判定
			if( windowRightTopPosition_viewport_tx <= 1.0f){

				//ビューポートの一番端と指定位置の端の差を取ってビューポートにめり込み無いようにする。
				float tmp_RightEnd    = Camera.main.ViewportToWorldPoint(new Vector3( 1.0f , 0.0f , 0.0f)).x,
					  tmp_ViewPtsRightEnd = Camera.main.ViewportToWorldPoint(new Vector3( windowRightTopPosition_viewport_tx , 0.0f , 0.0f)).x;
				//tmp_ViewPtsRightEnd の方が　tmp_RightEndに対して内側の位置情報を入れてる。
				//トランスフォーム座標-ビューポートでのスライド位置の差　でカメラ座標を更新するから
				tmp_pos.x -= tmp_drag_move_x_viewport + (tmp_RightEnd - tmp_ViewPtsRightEnd);

				}else{
					tmp_pos.x -= tmp_drag_move_x_viewport;
				}
			}
			//指が右方向に進む（カメラはドラッグ時逆に移動するから左方向）
			if(drag_directionLR.Equals(directionLR.left)){

				float windowLeftBottmPosition_viewport_tx = windowLeftBottmPosition_viewport.x;
				
				//マウス位置の上限判定
				if(windowLeftBottmPosition_viewport_tx >= 0.0f){
					
					//ビューポートのはじを判定して戻させる
					float tmp_LeftEnd    = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , 0.0f , 0.0f)).x,
						  tmp_ViewPtsLeftEnd = Camera.main.ViewportToWorldPoint(new Vector3( windowLeftBottmPosition_viewport_tx , 0.0f , 0.0f)).x;
					
					tmp_pos.x -= tmp_drag_move_x_viewport + (tmp_LeftEnd - tmp_ViewPtsLeftEnd);
	
				}else{
					tmp_pos.x -= tmp_drag_move_x_viewport;
				}	
			}

			//上方向に移動時
			if( drag_directionUD.Equals(directionUD.up)){
						
				float windowRightTopPosition_viewport_ty = windowRightTopPosition_viewport.y;
				
				//マウス位置の上限判定
				if(windowRightTopPosition_viewport_ty <= 1.0f){
					
					float tmp_TopEnd    = Camera.main.ViewportToWorldPoint(new Vector3( 1.0f , 1.0f , 0.0f)).y,
						  tmp_ViewPtsTopEnd = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , windowRightTopPosition_viewport_ty , 0.0f)).y;
					
					tmp_pos.y -= tmp_drag_move_y_viewport + (tmp_TopEnd - tmp_ViewPtsTopEnd);

				}else{
					tmp_pos.y -= tmp_drag_move_y_viewport;
				}
			
			}

			//下方向に移動
			if(drag_directionUD.Equals(directionUD.down)){
				
				float windowLeftBottmPosition_viewport_ty = windowLeftBottmPosition_viewport.y;

				//マウス位置の上限判定
				if(windowLeftBottmPosition_viewport_ty >= 0.0f){
					
					float tmp_BottomEnd    = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , 0.0f , 0.0f)).y,
						  tmp_ViewPtsBottomEnd = Camera.main.ViewportToWorldPoint(new Vector3( 0.0f , windowLeftBottmPosition_viewport_ty , 0.0f)).y;
					
					tmp_pos.y -= tmp_drag_move_y_viewport + (tmp_BottomEnd - tmp_ViewPtsBottomEnd);
	
				}else{
					tmp_pos.y -= tmp_drag_move_y_viewport;
				}
			}

			//補正した移動量を更新する
			transform.position = tmp_pos;

	}//OnDrag_


	/// <summary>
	/// Ends the drag without any glide; inertia only comes from a separate swipe event.
	/// </summary>
	private void OnDraggingEnd( DragInfo dragInfo ){
		//スクロールでのオブジェクト使用状態を解除
		m_DraggingFlg = false;
		//ドラッグ方向をリセット
		drag_directionLR = directionLR.none;
		drag_directionUD = directionUD.none;
	}//OnDraggingEnd_

	/// <summary>
	/// Step table used as a divisor in OnDragging: sizes up to 1 give 0.25, each range includes its
	/// upper bound (2.0 gives 0.32, 3.5 gives 1.15), and anything above 10 gives 4; every result is
	/// positive, so the division never meets zero.
	/// </summary>
	private float ScrollAdjustment(float zoomsize){
		float retSpeed = 0f;
		
		if(zoomsize <= 1.0f){
			retSpeed = 0.25f;
		}else if(zoomsize > 1.0f && zoomsize <= 2.0f){
			retSpeed = 0.32f;
		}else if(zoomsize > 2.0f && zoomsize <= 2.5f){
			retSpeed = 0.45f;
		}else if(zoomsize > 2.5f && zoomsize <= 3.0f){
			retSpeed = 0.7f;
		}else if(zoomsize > 3.0f && zoomsize <= 4.0f){
			retSpeed = 1.15f;
		}else if(zoomsize > 4.0f && zoomsize <= 5.0f){
			retSpeed = 1.6f;
		}else if(zoomsize > 5.0f && zoomsize <= 6.0f){
			retSpeed = 2.05f;
		}else if(zoomsize > 6.0f && zoomsize <= 7.0f){
			retSpeed = 2.5f;
		}else if(zoomsize > 7.0f && zoomsize <= 8.0f){
			retSpeed = 2.9f;
		}else if(zoomsize > 8.0f && zoomsize <= 9.0f){
			retSpeed = 3.35f;
		}else if(zoomsize > 9.0f && zoomsize <= 10.0f){
			retSpeed = 3.6f;
		}else{
			retSpeed = 4f;
		}
		return retSpeed;
	}


	private void OnPinch( PinchInfo pinfo ){

		//ポーズ中は処理を行わない
		if(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg){
			return;	//メニュー表示中は処理を行わない		
		}

		//現在のズーム情報を確保
		zoomSizeCurrent = Camera.main.orthographicSize;
		//ピンチ量に合わせてスピードを変化
		zoomSpeed = pinfo.magnitude * 0.035f;
		// The step is magnitude · 0.0175 and keeps its sign in either branch below, e.g. a
		// magnitude of 20 gives 0.35; ZoomCtrl applies it in the next Update.
		zoomSpeed *= 0.5f;
		
		//ズーム方向で速度の正負決定
		if(pinfo.magnitude < 0.0f){
			zoomPictchAdd = zoomSpeed;
		}else{
			zoomPictchAdd = zoomSpeed;
		}
		//ズームフラグをオン
		zoomOnFlag = true;

		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;

	}//OnPinch_

	//レベル毎の移動、ではない。初回起動時だけです。
	private void CameraCurrentStageZoomIn(){

		//現在のカメラの取得
		GameObject camera = Camera.main.gameObject;
		// The camera's current z is kept on the target so the move changes only x and y.
		float tmp_cameraZ = camera.transform.position.z;
		//カメラ情報を一時保存して座標入れ替え用のベクトルを取得
		GameObject currentStageChapter = GameObject.Find(GlobalDataManager.gSaveGameData.CurrentChapterName);

		// If the saved chapter name matches no object, the tutorial chapter is used; if that is
		// missing too, reading its transform throws.
		if(currentStageChapter == null ){
			//テストプレイ用
			currentStageChapter = GameObject.Find("Chapter001_Tutorial");
		}
		Vector3 target_position = currentStageChapter.transform.position;

		//ズーム位置が変わらない様にする為に座標をスワップ
		target_position.z = tmp_cameraZ;	//現在Z値を入れる

		//時間をかけてカメラを移動させる。
		iTween.MoveTo(camera, target_position, 2.0f);
		//カメラのズームを調整して最初のズームの深さを指定する。
		float tmp_CurrentZoom = Camera.main.orthographicSize;
			// Both tweens last 2 seconds, and the size ends at 2, the smallest size ZoomCtrl
			// allows; ZoomCtrl writes the size only while zoomOnFlag is up, so the tween holds
			// unless the player zooms during it.
			iTween.ValueTo(gameObject, iTween.Hash(
		                                          "from", tmp_CurrentZoom,
		                                          "to", 2.0f,
		                                          "time", 2.0f,
		                                          "onupdate", "UpdateHandler"));
	}//CameraCurrentStageZoomIn_

	/// <summary>
	/// Receives each tweened size; iTween calls it through the name given as onupdate, so renaming
	/// it means changing that string too.
	/// </summary>
	void UpdateHandler(float value)
	{
		Camera.main.orthographicSize = value;
	}
}//WorldMapCameraCtrl_
