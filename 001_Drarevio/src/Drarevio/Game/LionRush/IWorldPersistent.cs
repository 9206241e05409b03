using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Response;
using System;

namespace Drarevio.Game.LionRush {
	public interface IWorldPersistent {

		/// <summary>
		/// Sets the world progress.
		/// </summary>
		/// <returns>Whether the set world progress operation was started.</returns>
		/// <param name="treasurePointDelta">Treasure point delta.</param>
		/// <param name="callback">Callback.</param>
		bool TrySetWorldProgress(int treasurePointDelta = 0, Action<bool> callback = null);
		/// <summary>
		/// The callback defaults to null, so callers can skip being notified of completion.
		/// </summary>
		bool TryGetWorldProgress(Action<bool> callback = null);
		/// <summary>
		/// The get handler receives a response and a message, while the set handler receives only a
		/// message.
		/// </summary>
		void OnGetWorldProgress(GetWorldProgressResponse response, string message);
		void OnSetWorldProgress(string message);

	}
}
