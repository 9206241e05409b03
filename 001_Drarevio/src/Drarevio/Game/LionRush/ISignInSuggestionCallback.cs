/*
 * Callback receiving whether the user accepted a suggestion to sign in.
 */
using LionRush.PortalAPI.Response;

namespace Drarevio.Game.LionRush {
	public interface ISignInSuggestionCallback {
		void OnAnswered(bool accepted);
	}
}
