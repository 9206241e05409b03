/*
 * Base record for game data; its Id keys each type's dictionary.
 */
namespace GameData
{
	public class GameDataObject
	{
		public long Id;
	}
}
