// Stand-in for the FingerGestures touch-gesture plug-in: the static gesture events the game
// listens to. There is no touch screen here; the host raises the events by name, as the plug-in
// does when it recognises a gesture.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Right,
		Left,
		Up,
		Down,
	}

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);
	public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);
	public delegate void DragEndEventHandler(Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);
	public delegate void RotationBeginEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void RotationMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta);
	public delegate void RotationEndEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotation);
	public delegate void FingerSwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity, Vector2 move);

	// Raised through their backing fields by the host, which the compiler cannot see.
#pragma warning disable 0067
	public static event FingerDownEventHandler OnFingerDown;
	public static event DragBeginEventHandler OnDragBegin;
	public static event DragMoveEventHandler OnDragMove;
	public static event DragEndEventHandler OnDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;
	public static event RotationBeginEventHandler OnRotationBegin;
	public static event RotationMoveEventHandler OnRotationMove;
	public static event RotationEndEventHandler OnRotationEnd;
	public static event FingerSwipeEventHandler OnFingerSwipe;
#pragma warning restore 0067
}
