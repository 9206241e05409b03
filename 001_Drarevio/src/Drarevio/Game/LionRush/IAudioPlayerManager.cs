namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Builds a playable IAudioPlayer from the clips a factory packages.
	/// </summary>
	public interface IAudioPlayerManager {
		/// <summary>
		/// Creates a AudioPlayer that is packaged by the AudioPlayerFactory
		/// attached on this gameObject.
		/// </summary>
		/// <returns>The player instance.</returns>
		/// <param name="factory">Factory.</param>
		IAudioPlayer CreatePlayer(IAudioPlayerFactory factory);
	}
}
