namespace Drarevio.Library.Structure
{
	/// <summary>
	/// How an objective's progress compares with its Amount; names equal AmountCondition.Name.
	/// </summary>
	public enum AmountIs
	{
		AtLeast,
		Exactly,
		NoMoreThan
	}
}
