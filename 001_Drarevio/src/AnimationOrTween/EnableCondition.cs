namespace AnimationOrTween
{
	/// <summary>
	/// What to do with the animated game object when the animation triggers?
	/// </summary>
	public enum EnableCondition
	{
		/// <summary>
		/// Assume the object is active and just play the animation whenever.
		/// </summary>
		DoNothing = 0,

		/// <summary>
		/// Prior to playing the animation, the object will be enabled.
		/// </summary>
		EnableThenPlay = 1,
	}
}
