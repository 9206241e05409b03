namespace Drarevio.Library.Structure
{
	/// <summary>
	/// Power-ups by PowerUp.Name; a parsed name is cast to PowerUpTypes, so the values follow
	/// PowerUpTypes.
	/// </summary>
	public enum LionRushPowerUpType
	{
		DoubleOrb = (int)PowerUpTypes.DoubleCoin,
		Magnet = (int)PowerUpTypes.CoinMagnet,
		Shield = (int)PowerUpTypes.Invincibility,
		Speed = (int)PowerUpTypes.SpeedIncrease
	}
}
