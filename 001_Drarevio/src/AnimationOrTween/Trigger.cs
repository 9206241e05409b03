namespace AnimationOrTween
{
	/// <summary>
	/// Condition that will cause the tween animation to start playing.
	/// </summary>
	public enum Trigger
	{
		/// <summary>
		/// Animate when the collider gets clicked.
		/// </summary>
		OnClick,

		/// <summary>
		/// Animate when the collider gets hovered / unhovered.
		/// </summary>
		OnHover,

		/// <summary>
		/// Members below take implicit positional values, so inserting one renumbers every later
		/// trigger.
		/// </summary>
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
