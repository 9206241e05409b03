namespace Drarevio.Library.Structure
{
	/// <summary>
	/// Power-ups by PowerUp.Name; a parsed name is cast to PowerUpTypes, so the values follow
	/// PowerUpTypes.
	/// </summary>
	public enum LionRushPowerUpType
	{
		DoubleCoin = (int)PowerUpTypes.DoubleCoin,
		CoinMagnet = (int)PowerUpTypes.CoinMagnet,
		Invincibility = (int)PowerUpTypes.Invincibility,
		SpeedIncrease = (int)PowerUpTypes.SpeedIncrease
	}
}
