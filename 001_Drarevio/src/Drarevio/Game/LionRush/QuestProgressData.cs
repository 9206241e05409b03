namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// <para>Quest progress data container</para>
    /// </summary>
    public class QuestProgressData
    {
        /// <summary>
        /// Count goes with QuestProgressString as plain loaded data, and nothing here checks one
        /// against the other.
        /// </summary>
        public int Count;
        public string QuestProgressString;
    }
}
