using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Direction in which the animation should play.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Forward and Reverse carry opposite signs, and zero means toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do with the target object once the animation has finished.
	/// </summary>

	public enum DisableCondition
	{
		DoNotDisable = 0,
		/// <summary>
		/// Reuses the Direction signs: 1 matches Forward and -1 matches Reverse.
		/// </summary>
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}

	/// <summary>
	/// What to do if the target object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
		IgnoreDisabledState = 2,
	}

	/// <summary>
	/// How the animation should behave when it gets triggered.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Later members number on from 0 in order, so inserting one shifts every value after it.
		/// </summary>
		OnClick = 0,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
