// Stand-in for Input.Touches: the gesture events that a host or a test performs; no touch is read from a screen.
using UnityEngine;

public class DragInfo
{
	public bool isMouse;
	public Vector2 pos;
	public Vector2 delta;
}

public class SwipeInfo
{
	public float speed;
	public Vector2 direction;
	public Vector2 startPoint;
	public Vector2 endPoint;
}

public class PinchInfo
{
	public float magnitude;
}

public class Gesture
{
	public delegate void SwipeHandler(SwipeInfo sw);
	public delegate void DraggingHandler(DragInfo dragInfo);
	public delegate void PinchHandler(PinchInfo pinfo);

	public static event SwipeHandler onSwipeE;
	public static event DraggingHandler onDraggingStartE;
	public static event DraggingHandler onDraggingE;
	public static event DraggingHandler onDraggingEndE;
	public static event PinchHandler onPinchE;

	// not the plug-in's API: a host or a test performs a gesture
	public static void Swipe(SwipeInfo sw) { if (onSwipeE != null) onSwipeE(sw); }
	public static void DraggingStart(DragInfo dragInfo) { if (onDraggingStartE != null) onDraggingStartE(dragInfo); }
	public static void Dragging(DragInfo dragInfo) { if (onDraggingE != null) onDraggingE(dragInfo); }
	public static void DraggingEnd(DragInfo dragInfo) { if (onDraggingEndE != null) onDraggingEndE(dragInfo); }
	public static void Pinch(PinchInfo pinfo) { if (onPinchE != null) onPinchE(pinfo); }
}
