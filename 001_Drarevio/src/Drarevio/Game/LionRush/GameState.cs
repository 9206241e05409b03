/*
 * None sits at -1, so Init starts at zero and COUNT, trailing the real states, equals their
 * number, 17.
 */
namespace Drarevio.Game.LionRush {
	/// <summary>
	/// States of the game flow.
	/// </summary>
	public enum GameState {
		None = -1,
		Init,
		AuthenticationModeSelection,
		AuthenticationRegister,
		AuthenticationLogin,
		CharacterSelection,
		InGamePlay,
		ScoreSummary,
		Pause,
		MainMenuOptions,
		MainMenuProgress,
		MainMenuDailyspin,
		IntroGamePlay,
		CharacterSelectionIntro,
		Restart,
		GameOver,
		ReviveOption,
		Loading,
		COUNT
	}
}
