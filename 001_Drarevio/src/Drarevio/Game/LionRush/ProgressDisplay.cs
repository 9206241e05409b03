/*
 * Hosts the quest and stats progress tabs. Start creates refresh delegates and a
 * QuestListViewTracker for the quest list, then registers both listeners. On a RefreshView message
 * it hooks each tab's toggle to its refresh delegate, checking first so the hooks are never added
 * twice, and refreshes whichever tab is current. Each refresh coroutine exits if its tab is not
 * selected, waits frame by frame until the tab's objects are active, then redraws and reports the
 * screen to analytics.
 */
using Drarevio.Library.Event;

using UnityEngine;

using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
    public class ProgressDisplay : MonoBehaviour, IGameMessageListener
    {
        #region Property
        #region IGameMessageListener
        public GameMessageKey SubscribeMessageKey;
        /// <summary>
        /// Gets the key/topic of game events that this client subscribed to
        /// </summary>
        string IGameMessageListener.SubscribedMessage
        {
            get { return this.SubscribeMessageKey.GetMessageKey(); }
        }
        bool IGameMessageListener.ProcessMessage(GameMessage message)
        {
            // Enum.IsDefined with a string checks names, so any message named after a
            // GameMessageParameterKey member counts as handled even if it is not RefreshView.
            // Unknown names give false.
            var hasData = System.Enum.IsDefined(typeof(GameMessageParameterKey), message.Message);
            switch (message.Message.ToEnumValue<GameMessageParameterKey>())
            {
                case GameMessageParameterKey.RefreshView:
                    {
                        // The Contains checks let RefreshView arrive many times without stacking
                        // duplicate handlers, which would start extra refresh coroutines on each
                        // toggle change.
                        if (!this.QuestProgressView.ToggleButton.onChange.Contains(this.ToggleQuestViewDelegate))
                        {
                            this.QuestProgressView.ToggleButton.onChange.Add(this.ToggleQuestViewDelegate);
                        }
                        if (!this.StatsProgressView.ToggleButton.onChange.Contains(this.ToggleStatsViewDelegate))
                        {
                            this.StatsProgressView.ToggleButton.onChange.Add(this.ToggleStatsViewDelegate);
                        }

                        // Only one tab is refreshed; the quest tab wins if both report being
                        // current.
                        if (this.QuestProgressView.IsCurrentView)
                        {
                            this.RefreshQuest();
                        }
                        else if (this.StatsProgressView.IsCurrentView)
                        {
                            this.RefreshStats();
                        }
                        hasData = true;
                    }
                    break;
                default:
                    break;
            }
            return hasData;
        }
        #endregion
        #endregion

        #region MemberVariables
        #region Serializable
        private EventDelegate ToggleQuestViewDelegate;
        public QuestListView QuestProgressView;

        private EventDelegate ToggleStatsViewDelegate;
        public StatsView StatsProgressView;

        public GameObject QuestViewObject;
        public GameObject StatsViewObject;
        #endregion
        private QuestListViewTracker questViewTracker;
        #endregion

        #region MonoBehavior Event
        void Start()
        {
            // Delegates are created before registering, so an early RefreshView never adds null
            // handlers to the toggles.
            ToggleQuestViewDelegate = new EventDelegate(this.RefreshQuest);
            ToggleStatsViewDelegate = new EventDelegate(this.RefreshStats);

            // The tracker listens on the quest-list topic for this view; it is registered and
            // unregistered alongside this component.
            this.questViewTracker = new QuestListViewTracker(this.QuestProgressView);

            GameMessenger.RegisterMessageClient(this.questViewTracker);
            GameMessenger.RegisterMessageClient(this);
        }

        void OnDestroy()
        {
            GameMessenger.UnregisterMessageClient(this.questViewTracker);
            GameMessenger.UnregisterMessageClient(this);

            this.ToggleQuestViewDelegate = null;
            this.ToggleStatsViewDelegate = null;
        }
        #endregion

        #region Method
        public void RefreshQuest()
        {
            this.StartCoroutine(this.RefreshQuestView());
        }
        public void RefreshStats()
        {
            this.StartCoroutine(this.RefreshStatsView());
        }

        private System.Collections.IEnumerator RefreshQuestView()
        {
            // The toggle's change handler also runs for the tab being switched away from; this
            // check drops that call.
            if (!this.QuestProgressView.IsCurrentView)
            {
                yield break;
            }
            while (true)
            {
                // Waits until the quest view, its container and its multiplier description are all
                // active in the scene.
                if (QuestProgressView.gameObject.activeInHierarchy && this.QuestViewObject.activeSelf &&
                    this.QuestProgressView.MultiplierDescription.gameObject.activeInHierarchy)
                {
                    break;
                }
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            // Turning the container off and on again makes Unity send OnDisable and OnEnable to
            // its children before the data is redrawn.
            this.QuestViewObject.SetActive(false);
            this.QuestViewObject.SetActive(true);
            this.QuestProgressView.RefreshView();

            AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.ProgressQuest);
        }

        private System.Collections.IEnumerator RefreshStatsView()
        {
            // Same filter as the quest tab: an unselected stats tab is not redrawn or tracked.
            if (!this.StatsProgressView.IsCurrentView)
            {
                yield break;
            }
            while (true)
            {
                if (this.StatsViewObject.activeSelf && this.StatsProgressView.gameObject.activeInHierarchy)
                {
                    break;
                }
                yield return new UnityEngine.WaitForEndOfFrame();
            }
            this.StatsProgressView.RefreshStatsView();
            AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.ProgressStats);
        }

        #endregion
    }
}
