/*
 * Wraps a four-argument SwipeListener so it can subscribe to FingerGestures swipe events; Adapt
 * builds a fresh adapter and handler on each call, and Invoke forwards every argument except move.
 */
using System;

[Serializable()]
sealed class SwipeEventAdapter
{
	public SwipeEventAdapter(SwipeListener from)
	{
		this.listener = from;
	}
	public void Invoke(int fingerIndex, UnityEngine.Vector2 startPos, global::FingerGestures.SwipeDirection direction, float velocity, UnityEngine.Vector2 move)
	{
		this.listener.Invoke(fingerIndex, startPos, direction, velocity);
	}
	public static global::FingerGestures.FingerSwipeEventHandler Adapt(SwipeListener from)
	{
		return new global::FingerGestures.FingerSwipeEventHandler(new SwipeEventAdapter(from).Invoke);
	}
	protected SwipeListener listener;
}
