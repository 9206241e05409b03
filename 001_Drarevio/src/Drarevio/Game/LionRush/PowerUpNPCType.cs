using System.ComponentModel;

namespace Drarevio.Game.LionRush {
	/// <summary>
	/// The NPC shown in the HUD for an active power-up. HUDController casts PowerUpTypes straight to
	/// this, so the values follow PowerUpTypes. The primary key is the atlas sprite and the
	/// secondary key the speech text key.
	/// </summary>
	public enum PowerUpNPCType {
		[Descriptor("npc_doubleorb", "speech_doubleorb")]
		DoubleOrb = (int)PowerUpTypes.DoubleCoin,
		[Descriptor("npc_magnet", "speech_magnet")]
		Magnet = (int)PowerUpTypes.CoinMagnet,
		[Descriptor("npc_shield", "speech_shield")]
		Shield = (int)PowerUpTypes.Invincibility,
		[Descriptor("npc_speed", "speech_speed")]
		Speed = (int)PowerUpTypes.SpeedIncrease,
		None = (int)PowerUpTypes.None
	}
}
