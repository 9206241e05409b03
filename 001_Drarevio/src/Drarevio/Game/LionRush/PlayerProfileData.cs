/*
 * Plain container for a player's profile fields; the constructor zeroes score, character index and
 * treasure points, clears the new-high-score flag and sets QuestAchievement to an empty string,
 * while PlayerID and CountryCode stay null.
 */
namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// <para>Player profile data container</para>
    /// </summary>
    public class PlayerProfileData
    {
        public string PlayerID;

        public string CountryCode;

        public bool HasNewHightScore;

        public int Score;

        public int CharacterIndex;

        public int TreasurePoint;

        public string QuestAchievement;

        public PlayerProfileData()
        {
            this.HasNewHightScore = false;
            this.Score = 0;
            this.CharacterIndex = 0;
            this.TreasurePoint = 0;
            this.QuestAchievement = string.Empty;
        }
    }
}
