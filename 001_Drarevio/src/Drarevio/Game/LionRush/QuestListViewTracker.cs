/*
 * Forwards quest-list messages to one QuestListView. It subscribes to the IntializeQuestList
 * topic, reads the QuestAchievement data, and calls InitializeView for the create key or
 * UpdateView for the update key.
 */
using Drarevio.Library.Event;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
    public class QuestListViewTracker : IGameMessageListener
    {
        #region Property
        #region Interface
        /// <summary>
        /// Gets the key/topic of game events that this client subscribed to
        /// </summary>
        string IGameMessageListener.SubscribedMessage
        {
            get { return GameMessageKey.IntializeQuestList.GetMessageKey(); }
        }
        bool IGameMessageListener.ProcessMessage(GameMessage message)
        {
            object data;
            var hasData = message.TryGetData("QuestAchievement", out data);
            // The return value only reflects whether data was attached, so a message with data but
            // another key is still reported as handled and does nothing.
            if (hasData)
            {
                var questAchievement = data as QuestAchievement;
                switch (message.Message.ToEnumValue<GameMessageParameterKey>())
                {
                    case GameMessageParameterKey.CreateQuestObjectiveView:
                        this.questListView.InitializeView(questAchievement);
                        break;
                    case GameMessageParameterKey.UpdateQuestObjectiveView:
                        this.questListView.UpdateView(questAchievement);
                        break;
                    default: break;
                }
            }
            return hasData;
        }
        #endregion
        #endregion

        #region Member Variable
        private QuestListView questListView;
        #endregion

        #region Constructor
        public QuestListViewTracker(QuestListView view)
        {
            this.questListView = view;
        }
        #endregion
    }
}
