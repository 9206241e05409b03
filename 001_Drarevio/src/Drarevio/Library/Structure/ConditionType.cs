namespace Drarevio.Library.Structure
{
	/// <summary>
	/// Quest actions whose quests are evaluated after the run; names equal LionRushAction.Name.
	/// </summary>
	public enum ConditionType
	{
		WinCoin,
		CompleteQuest,
		Die
	}
}
