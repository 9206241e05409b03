namespace AnimationOrTween
{
	/// <summary>
	/// The value stored in this enum determines the direction of the animation.
	/// </summary>
	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward have opposite signs, and Toggle sits at zero between them.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
