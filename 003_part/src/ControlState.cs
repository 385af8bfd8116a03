/*
 * Enumerates touch-control states: waiting for touches, moving the character, zooming or rotating
 * the camera.
 */
using System;

[Serializable]
public enum ControlState
{
    WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
