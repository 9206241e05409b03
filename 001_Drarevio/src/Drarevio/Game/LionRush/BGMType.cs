namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Music tracks; the value indexes AudioClipPool.BGMList.
	/// </summary>
	public enum BGMType {
		/// <summary>
		/// Front end and character selection; played again after a game over.
		/// </summary>
		Intro,
		/// <summary>
		/// The run, started by the Intro cutscene's ActionPlayBGM; paused and stopped with the game.
		/// </summary>
		InGame
	}
}
