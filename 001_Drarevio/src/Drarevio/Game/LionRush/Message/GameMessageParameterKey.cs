/*
 * Parameter keys qualifying a game message, such as show or hide, option changes and quest views.
 */
namespace Drarevio.Game.LionRush.Message {
	public enum GameMessageParameterKey {
		Show,
		Hide,
		OptionsMusic,
		OptionsSFX,
		OptionsToggleTutorial,
		OptionsLanguage,
		OptionsGraphics,
		OptionsLogin,
		CreateQuestObjectiveView,
		UpdateQuestObjectiveView,
		Tween,
		RefreshView
	}
}
