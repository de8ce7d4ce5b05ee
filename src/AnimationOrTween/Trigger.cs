namespace AnimationOrTween
{
	/// <summary>
	/// Event type that will trigger the tween or animation.
	/// </summary>

	public enum Trigger
	{
		/// <summary>
		/// Unity serializes enums as numbers, so new values belong at the end.
		/// </summary>
		OnClick,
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
