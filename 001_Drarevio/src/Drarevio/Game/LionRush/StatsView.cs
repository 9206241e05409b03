/*
 * Fills the stats tab labels from the cached stats record and the profile's score. Every stat may
 * be null, and a null value is shown as 0. IsCurrentView mirrors the tab toggle, which
 * ProgressDisplay checks before refreshing.
 */
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Event;
using UnityEngine;
using global::LionRush.PortalAPI.Data;

namespace Drarevio.Game.LionRush
{
    public class StatsView : MonoBehaviour
    {
        #region Property
        public bool IsCurrentView { get { return ToggleButton.value; } }
        #endregion

        #region MemberVariables
        #region Serializable
        public UIToggle ToggleButton;
        public UILabel TotalSteps, TotalOrbs, TotalCoin;
        public UILabel MostSteps, MostOrbs, MostCoin;
        public UILabel Highscore;
        #endregion
        #endregion

        #region Method
        public void RefreshStatsView()
        {
            var statsData = GamePersistent.GetCacheInterface.Stats;
            // The high score comes from the player profile, not from the stats record like the
            // other labels.
            DisplayFormat.DisplayScore(this.Highscore, GamePersistent.GetCacheInterface.PlayerProfile.Score);
            DisplayFormat.DisplayScore(this.TotalSteps, statsData.TotalSteps ?? 0);
            DisplayFormat.DisplayScore(this.TotalOrbs, statsData.TotalOrbs ?? 0);
            DisplayFormat.DisplayScore(this.TotalCoin, statsData.TotalCoins ?? 0);

            DisplayFormat.DisplayScore(this.MostSteps, statsData.MostSteps ?? 0);
            DisplayFormat.DisplayScore(this.MostOrbs, statsData.MostOrbs ?? 0);
            DisplayFormat.DisplayScore(this.MostCoin, statsData.MostCoins ?? 0);
        }
        #endregion
    }
}
