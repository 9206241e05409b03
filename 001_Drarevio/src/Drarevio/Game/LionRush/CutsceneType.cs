/*
 * Kinds of cutscene; Count follows the five real kinds, equalling 5.
 */
namespace Drarevio.Game.LionRush {
	public enum CutsceneType {
		Intro,
		ThemeTransition,
		FadeCamera,
		GameOver,
		Fog,
		Count
	}
}
