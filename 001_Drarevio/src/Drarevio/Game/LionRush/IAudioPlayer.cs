namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Play takes the clip type as object, so the compiler does not check which clip enum a caller
	/// passes.
	/// </summary>
	public interface IAudioPlayer {
		/// <summary>
		/// Specialized volume property.
		/// </summary>
		float Volume { get; set; }

		/// <summary>
		/// Used at runtime to play AudioClip created from factory.
		/// </summary>
		void Play(object audioClipType);

		/// <summary>
		/// Stops the playing AudioClip created from factory.
		/// </summary>
		void Stop();

		/// <summary>
		/// Pauses the playing AudioClip created from factory.
		/// </summary>
		void Pause(bool pause);

		/// <summary>
		/// Toggles the mute of playing AudioClip created from factory.
		/// </summary>
		void Toggle(bool turnOn, bool removeClip = false);
	}
}
