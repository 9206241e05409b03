namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Fade effect types used by the audio fader.
	/// </summary>
	public enum FadeEffect {
		/// <summary>
		/// None is -1 so that FadeOut and FadeIn keep the values 0 and 1.
		/// </summary>
		None = -1,
		FadeOut = 0,
		FadeIn = 1
	}
}
