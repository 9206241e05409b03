using System.ComponentModel;

namespace Drarevio.Game.LionRush {
	/// <summary>
	/// The NPC shown in the HUD for an active power-up. HUDController casts PowerUpTypes straight to
	/// this, so the values follow PowerUpTypes. The primary key is the atlas sprite and the
	/// secondary key the speech text key.
	/// </summary>
	public enum PowerUpNPCType {
		[Descriptor("npc_doublecoin", "powerup_doublecoin")]
		DoubleCoin = (int)PowerUpTypes.DoubleCoin,
		[Descriptor("npc_coinmagnet", "powerup_coinmagnet")]
		CoinMagnet = (int)PowerUpTypes.CoinMagnet,
		[Descriptor("npc_invincibility", "powerup_invincibility")]
		Invincibility = (int)PowerUpTypes.Invincibility,
		[Descriptor("npc_speedincrease", "powerup_speedincrease")]
		SpeedIncrease = (int)PowerUpTypes.SpeedIncrease,
		None = (int)PowerUpTypes.None
	}
}
