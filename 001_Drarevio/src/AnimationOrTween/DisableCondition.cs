namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the animated game object when the animation ends?
	/// </summary>
	public enum DisableCondition
	{
		/// <summary>
		/// After the animation plays in reverse it will be disabled.
		/// </summary>
		DisableAfterReverse = -1,

		/// <summary>
		/// Do not affect the state of the animated game object.
		/// </summary>
		DoNotDisable = 0,
		
		/// <summary>
		/// After the animation plays forward it will be disabled.
		/// </summary>
		DisableAfterForward = 1,
	}
}
