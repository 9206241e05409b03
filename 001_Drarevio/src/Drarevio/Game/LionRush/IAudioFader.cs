using System;
using System.Collections;

namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Fades audio players in and out.
	/// </summary>
	public interface IAudioFader {
		/// <summary>
		/// Fades out the given player.
		/// </summary>
		/// <param name="player">Object that implements IAudioPlayer.</param>
		/// <param name="callback">Callback function using IAudioPlayer and
		/// FadeEffect as arguments.</param>
		void FadeOut(IAudioPlayer player, Action<IAudioPlayer, FadeEffect> callback);

		/// <summary>
		/// Fades in the given player.
		/// </summary>
		/// <param name="player">Object that implements IAudioPlayer.</param>
		/// <param name="callback">Callback function using IAudioPlayer and
		/// FadeEffect as arguments.</param>
		void FadeIn(IAudioPlayer player, Action<IAudioPlayer, FadeEffect> callback);

		/// <summary>
		/// IEnumerator coroutine that supports the FadeOut and FadeIn.
		/// </summary>
		/// <param name="player">Object that implements IAudioPlayer.</param>
		/// <param name="fadeType">Enum that signifies the fade effect type.</param>
		/// <param name="callback">Callback function using IAudioPlayer and
		/// FadeEffect as arguments.</param>
		/// <returns>Coroutine IEnumerator.</returns>
		IEnumerator Fading(IAudioPlayer player, FadeEffect fadeType, Action<IAudioPlayer, FadeEffect> callback);
	}
}
