/*
 * Named constants for playback direction, when to enable or disable a target around playback, and
 * which input event starts it, each with an explicit fixed integer value.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Toggle sits at zero between the signed Reverse and Forward values.
		/// </summary>
		Toggle = 0,
		Forward = 1
	}

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1
	}

	public enum Trigger
	{
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13
	}
}
