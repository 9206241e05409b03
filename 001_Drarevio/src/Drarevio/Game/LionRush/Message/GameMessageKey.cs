/*
 * Keys naming messages passed between game systems, from state machine transitions to menus, HUD,
 * quests, dialogs and sign-in prompts.
 */
using Drarevio.Library.Event;

namespace Drarevio.Game.LionRush.Message {
	public enum GameMessageKey {
		FSMTransitionEvent,
		CharacterSelection,
		StartRunning,
		PlayMenu,
		ScoreSummary,
		GameHUDDisplay,
		Progress,
		Options,
		DailySpin,
		ReviveOption,
		UpdateOptions,
		GameOver,
		IntializeQuestList,
		AuthenticationMode,
		PauseGame,
		UIBackDrop,
		LogoDisplay,
		QuestAchievementIndicator,
		QuestObjective,
		CancelDialog,
		SuggestSignIn,
		EnableSuggestSignIn,
		SpunDailySpin
	}
}
