/*
 * Events that drive game flow; None sits at -1, so InitComplete is zero and COUNT, after the last
 * real event, equals their number, 24.
 */
namespace Drarevio.Game.LionRush {
	/// <summary>
	/// Events that move the game flow between states.
	/// </summary>
	public enum GameTransitionEvent {
		None = -1,
		InitComplete,
		AttemptLogin,
		AttemptRegister,
		RegisterSuccess,
		LoginSuccess,
		PlayAsGuest,
		StartGame,
		EndGame,
		Retry,
		Quit,
		ViewOptions,
		ViewProgress,
		ViewDailyspin,
		GoHome,
		StartGameplayIntro,
		EndGameplayIntro,
		StartCharacterSelectionIntro,
		EndCharacterSelectionIntro,
		PauseGame,
		ContinueGame,
		LoginFailure,
		Revive,
		Previous,
		LoadingComplete,
		COUNT
	}
}
