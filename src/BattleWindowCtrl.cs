/*
 * Lets the player pan the battle field, the BaseUI object measured through ObjectUtil, by dragging
 * and flicking. Gesture events drive the handlers. A drag moves the field directly under the
 * pointer, clamped so the field's edges stay beyond the viewport. A swipe stores a direction and a
 * signed speed, which Update applies as horizontal inertia while no drag is active and the game is
 * not paused. Update also turns mouse-wheel input into a decaying zoom speed that is integrated
 * into dist.
 */
using UnityEngine;

public class BattleWindowCtrl : MonoBehaviour {
	public Vector3 cubePos;
	public GameObject center;
	public Vector3 newWidth;
	public float zoomSizeDisp;
	public bool zoomOnFlag;
	
	/// <summary>
	/// Starts at this object's z in Start and is kept between -15 and -3 by Update.
	/// </summary>
	public float dist;
	
	
	/// <summary>
	/// A direction names the field edge that must stay off-screen, not the motion. Moving the field
	/// right exposes its left edge, so that motion is tagged left.
	/// </summary>
	private enum directionLR
	{
		left=0,
		right=1,
		none=2,
	}
	private enum directionUD
	{
		up=0,
		down=1,
		none=2,
	}
	
	/// <summary>
	/// These hold the current edge directions; the old pair below keeps the values from the
	/// previous drag call.
	/// </summary>
	private directionLR scroll_directionLR;
	private directionUD scroll_directionUD;
	private directionLR oldScroll_directionLR;
	private directionUD oldScroll_directionUD;
	
	private GameObject BaseUI = null;
	public bool m_DraggingFlg = false;
	public Vector3 m_offsetPos;                                              // ドラッグ時のオフセット
	private bool m_ReverseFlg = false;
	/// <summary>
	/// Set when a drag has been clamped against an edge on that axis, and cleared once the reversal
	/// rebase has run.
	/// </summary>
	private bool m_ScreenEdgeFlagLR;
	private bool m_ScreenEdgeFlagUD;
	private Vector2 m_DragPosOld;
	
	public Vector3 windowPos;
	public ObjectUtil window;
	public float WindowWidth_now;
	public float zoomSpeed;
	/// <summary>
	/// Each wheel step adds axis * 500 * this; an axis value of 0.1 adds 150000 to zoomSpeed.
	/// </summary>
	public float zoomSpeedModifier = 3000;
	
	/// <summary>
	/// Signed, in world units per second: positive moves the field right.
	/// </summary>
	public float TrnsSpeedLR;
	public float TrnsSpeedUD;
	public float TrnsSpeed_disp;
	/// <summary>
	/// Viewport coordinates, where 0 and 1 are the screen edges.
	/// </summary>
	public Vector3 windowLeftBottmPosition;
	public Vector3 windowRightTopPosition;
	public GUIText label;

	// Use this for initialization
	void Start () {
	  	dist = transform.position.z;
		// Needs a scene object named BaseUI with an ObjectUtil component; every later method reads
		// the window set here.
		BaseUI = GameObject.Find("BaseUI");
		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;
		window = BaseUI.GetComponent<ObjectUtil>();
		windowLeftBottmPosition = Camera.main.WorldToViewportPoint(BaseUI.GetComponent<ObjectUtil>().getLeftBottomPosition());
		windowRightTopPosition = Camera.main.WorldToViewportPoint(BaseUI.GetComponent<ObjectUtil>().getRightTopPosition());
		
	}
	
	
	// スワイプイベント登録
	void OnEnable(){
		// Subscriptions are paired with OnDisable, so a disabled controller receives no gestures.
		Gesture.onSwipeE += this.OnSwipe;
		Gesture.onDraggingStartE += OnDraggingStart;
		Gesture.onDraggingE += OnDragging;
		Gesture.onDraggingEndE += OnDraggingEnd;
	}
	void OnDisable(){
		Gesture.onSwipeE -= this.OnSwipe;
		Gesture.onDraggingStartE -= OnDraggingStart;
		Gesture.onDraggingE -= OnDragging;
		Gesture.onDraggingEndE -= OnDraggingEnd;
	}
	
	void Update () {
		// Any touch on screen stops inertial scrolling at once.
		if(Input.touchCount >= 1){
			scroll_directionLR = directionLR.none;
			scroll_directionUD = directionUD.none;
		}
		dist += Time.deltaTime * zoomSpeed * 0.1f;
		// Keeps the zoom distance between -15 and -3.
		dist = Mathf.Clamp(dist, -15, -3);		
		
		
		WindowWidth_now = window.getObjectWidth();
		
		windowPos = window.transform.position;
		
		// The display fields are copied from the live values each frame.
		TrnsSpeed_disp = TrnsSpeedLR;
		
		zoomSizeDisp = zoomSpeed;
		
		if(!m_DraggingFlg && !MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg){ // スクロールロジック
			// Corners are recomputed each frame because the field moves and its scale can change.
			windowLeftBottmPosition = Camera.main.WorldToViewportPoint(window.getLeftBottomPosition());
			windowRightTopPosition = Camera.main.WorldToViewportPoint(window.getRightTopPosition());
			if (scroll_directionLR.Equals(directionLR.right)){
				// Keeps the inertial scroll going only while the window edge is still past the
				// screen edge, so the field never leaves a gap.
				if(windowRightTopPosition.x + TrnsSpeedLR * Time.deltaTime > 1){
					windowPos.x += TrnsSpeedLR * Time.deltaTime;
				}
			} else if (scroll_directionLR.Equals(directionLR.left)){
				if(windowLeftBottmPosition.x + TrnsSpeedLR * Time.deltaTime < 0){
				 	windowPos.x += TrnsSpeedLR * Time.deltaTime;
				}
			}
			// Written back every frame in this branch, even when neither condition moved it.
			window.transform.position = windowPos;
		}
		
		// Decays the zoom speed by 4 per second of frame time, e.g. at 60 fps it keeps about 93%
		// each frame.
		zoomSpeed *= 1.0f - Time.deltaTime * 4;
		zoomSpeed += Input.GetAxis("Mouse ScrollWheel")*500*zoomSpeedModifier;
	}
	
	private void OnSwipe( SwipeInfo sw ){
		if(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg) return;
		// 指定距離以上すべらせないとだめ
		if(Mathf.Abs(sw.startPoint.x - sw.endPoint.x) < 50 ) return;
		// Speed is scaled by 0.008 and capped at 1000.
		float maxspeed = Mathf.Min(sw.speed*0.008f,1000);
		// For example, a speed of 50000 gives 400, and a speed of 200000 is capped at 1000. A
		// rightward swipe gives a positive speed with the left tag.
		if(sw.direction.x > 0){TrnsSpeedLR = maxspeed ; scroll_directionLR = directionLR.left ;} else if (sw.direction.x < 0){TrnsSpeedLR = -maxspeed ; scroll_directionLR = directionLR.right ;}
		// Vertical speed and direction are stored the same way, but Update only applies horizontal
		// inertia.
		if(sw.direction.y > 0){TrnsSpeedUD = maxspeed ; scroll_directionUD = directionUD.down ;} else if (sw.direction.y < 0){TrnsSpeedUD = -maxspeed ; scroll_directionUD = directionUD.up ;}
	}
	
	void OnDraggingStart( DragInfo dragInfo )    {                        // ドラッグ開始時
		// While this flag is set, Update's inertial scroll is skipped.
		m_DraggingFlg = true;
		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;

		if (!dragInfo.isMouse){
			// Offset from touch point to window, so the field moves with the finger instead of
			// jumping its centre under it.
			m_offsetPos = (window.transform.position - Camera.main.ScreenToWorldPoint(Input.touches[0].position));
		}else{
			m_offsetPos = (window.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
		// Only the x and y offset is kept.
		m_offsetPos.z = 0;

	}
	
	void OnDragging( DragInfo dragInfo ) {
		
		
		if(MonoSingleton<GlobalDataManager>.Instance.g_isPauseFlg) return;
		
		// windowの幅と高さを取得
		float ww = window.getObjectWidthHerf();	
		float wh = window.getObjectHightHerf();	
		
		// 画面の端と判定して、その先にドラッグできないように細工
		Vector3 mouseScreen3d = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 10f));
		Vector3 next_pos = m_offsetPos + mouseScreen3d;
		Vector3 mouseScreenPerOldView3d = Camera.main.WorldToViewportPoint(next_pos);
		// Viewport positions of the window's two corners at the proposed spot, used to keep its
		// edges beyond the screen.
		Vector3 mouseScreenPerOldViewLT3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x-ww,next_pos.y-wh,next_pos.z));
		Vector3 mouseScreenPerOldViewRB3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x+ww,next_pos.y+wh,next_pos.z));
		
		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;
		// Pointer moving left drags the field left, which exposes its right edge.
		if(m_DragPosOld.x > dragInfo.pos.x){
			scroll_directionLR = directionLR.right;
		} else if (m_DragPosOld.x < dragInfo.pos.x){
			scroll_directionLR = directionLR.left;
		}
		
		// Pointer moving up in screen space watches the bottom edge.
		if(m_DragPosOld.y < dragInfo.pos.y){
			scroll_directionUD = directionUD.down;
		} else if (m_DragPosOld.y > dragInfo.pos.y){
			scroll_directionUD = directionUD.up;
		}
		
		// When the drag reverses after hitting an edge, the offset is rebased to the clamped
		// position so the window does not jump back.
		if(oldScroll_directionLR != scroll_directionLR && m_ScreenEdgeFlagLR){
			// Rebasing changes m_offsetPos, so the projected position and corners are recomputed
			// before clamping.
			ReposionNow(dragInfo);
			mouseScreen3d = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 10f));
			next_pos = m_offsetPos + mouseScreen3d;
			mouseScreenPerOldView3d = Camera.main.WorldToViewportPoint(next_pos);
			mouseScreenPerOldViewLT3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x-ww,next_pos.y-wh,next_pos.z));
			mouseScreenPerOldViewRB3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x+ww,next_pos.y+wh,next_pos.z));
			
			m_ScreenEdgeFlagLR = false;			
		}
		
		if(oldScroll_directionUD != scroll_directionUD && m_ScreenEdgeFlagUD){
			ReposionNow(dragInfo);
			mouseScreen3d = Camera.main.ScreenToWorldPoint(new Vector3(dragInfo.pos.x, dragInfo.pos.y, 10f));
			next_pos = m_offsetPos + mouseScreen3d;
			mouseScreenPerOldView3d = Camera.main.WorldToViewportPoint(next_pos);
			mouseScreenPerOldViewLT3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x-ww,next_pos.y-wh,next_pos.z));
			mouseScreenPerOldViewRB3d = Camera.main.WorldToViewportPoint(new Vector3(next_pos.x+ww,next_pos.y+wh,next_pos.z));
			
			m_ScreenEdgeFlagUD = false;			
		}
		
		
		
		// 右方移動
		if(scroll_directionLR.Equals(directionLR.right)){
			// For example, if the right edge would land at 0.9 with the centre at 0.5, the centre
			// moves to 0.6.
			if(mouseScreenPerOldViewRB3d.x < 1){
				// Pulls the window back so its right edge sits exactly on the viewport's right
				// side (x = 1).
				next_pos.x = Camera.main.ViewportToWorldPoint(new Vector3(mouseScreenPerOldView3d.x -(mouseScreenPerOldViewRB3d.x -1),mouseScreenPerOldViewRB3d.y,mouseScreenPerOldViewRB3d.z)).x;
				m_ScreenEdgeFlagLR = true;
			}
		}
		// 左方移動
		if(scroll_directionLR.Equals(directionLR.left)){
			// For example, a left edge at 0.1 with the centre at 0.5 moves the centre to 0.4, so
			// the left edge lands on 0.
			if(mouseScreenPerOldViewLT3d.x > 0){
				next_pos.x = Camera.main.ViewportToWorldPoint(new Vector3(mouseScreenPerOldView3d.x +(0-mouseScreenPerOldViewLT3d.x),mouseScreenPerOldViewLT3d.y,mouseScreenPerOldViewLT3d.z)).x;
				m_ScreenEdgeFlagLR = true;
			}
		}
		
		//上方移動
		if(scroll_directionUD.Equals(directionUD.down)){
			// Bottom edge above the screen bottom would leave a gap, so the centre is shifted down
			// by that amount.
			if(mouseScreenPerOldViewLT3d.y > 0){
				m_ScreenEdgeFlagUD = true;
				next_pos.y = Camera.main.ViewportToWorldPoint(new Vector3(mouseScreenPerOldViewLT3d.x,mouseScreenPerOldView3d.y+(0-mouseScreenPerOldViewLT3d.y),mouseScreenPerOldViewLT3d.z)).y;
			}
		}
		// 下方移動
		if(scroll_directionUD.Equals(directionUD.up)){
			// Top edge below the screen top is corrected the same way, upward.
			if(mouseScreenPerOldViewRB3d.y < 1){
				m_ScreenEdgeFlagUD = true;
				next_pos.y = Camera.main.ViewportToWorldPoint(new Vector3(mouseScreenPerOldViewRB3d.x,mouseScreenPerOldView3d.y-(mouseScreenPerOldViewRB3d.y-1),mouseScreenPerOldViewRB3d.z)).y;
			}
		}
		
		
		oldScroll_directionUD = scroll_directionUD;
		oldScroll_directionLR = scroll_directionLR;
		// Directions are saved before the move so the next call can detect a reversal.
		window.transform.position = next_pos;
		
		// Saved after the move. The first call of a new drag compares against the last position of
		// the previous drag, or zero.
		m_DragPosOld = dragInfo.pos;
		
	}
	
	private void ReposionNow(DragInfo dragInfo){
		// Gives the same offset calculation as OnDraggingStart, taken from where the field now
		// sits.
		if (!dragInfo.isMouse){
			m_offsetPos = (window.transform.position - Camera.main.ScreenToWorldPoint(Input.touches[0].position));
		}else{
			m_offsetPos = (window.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
		m_offsetPos.z = 0;
	}
	
	void OnDraggingEnd( DragInfo dragInfo )    {                        // ドラッグ終了時
		// Clearing both directions keeps Update from resuming inertia after the drag until a new
		// swipe sets one.
		m_DraggingFlg = false;
		scroll_directionLR = directionLR.none;
		scroll_directionUD = directionUD.none;
	}
}
