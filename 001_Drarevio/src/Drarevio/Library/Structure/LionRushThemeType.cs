namespace Drarevio.Library.Structure
{
	using Drarevio.Game.LionRush;

	/// <summary>
	/// Themes by Theme.Name; a parsed name is cast to Sections, so the values follow Sections.
	/// </summary>
	public enum LionRushThemeType
	{
		MagicForest = (int)Sections.MagicForest,
		Snakella = (int)Sections.Snakella,
		TrollMines = (int)Sections.TrollMines,
		SunTemple = (int)Sections.SunTemple
	}
}
