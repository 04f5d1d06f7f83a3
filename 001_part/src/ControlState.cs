/// <summary>
/// Seven touch-control states, from waiting for touches through moving, zooming and rotating.
/// </summary>
public enum ControlState {
	WaitingForFirstTouch,
	WaitingForSecondTouch,
	MovingCharacter,
	WaitingForMovement,
	ZoomingCamera,
	RotatingCamera,
	WaitingForNoFingers
}
