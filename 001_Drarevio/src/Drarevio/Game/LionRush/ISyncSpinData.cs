

/*
 * Callback told whether a payment tied to spin data succeeded.
 */
using LionRush.PortalAPI;
using LionRush.PortalAPI.Data;
using LionRush.PortalAPI.Response;

namespace Drarevio.Game.LionRush {
	public interface ISyncSpinData {
		void OnPayed(bool success);
	}
}
