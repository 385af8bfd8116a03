/// <summary>
/// Listens to swipes: FingerGestures.FingerSwipeEventHandler without the move vector, which
/// SwipeEventAdapter drops.
/// </summary>
public delegate void SwipeListener(int fingerIndex, UnityEngine.Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity);
