namespace Drarevio.Game.LionRush {
	/// <summary>
	/// How a run ended; each name is also a stats counter key.
	/// </summary>
	public enum GameOverType {
		MobObstacle,
		DuckObstacle,
		Pit,
		Quit
	}
}
