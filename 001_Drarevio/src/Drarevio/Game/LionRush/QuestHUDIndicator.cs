/*
 * Shows a badge popup for each quest achieved during a run. Messages carrying a quest are queued,
 * and one coroutine at a time drains the queue, showing each quest for a fixed time before the
 * next. When the queue empties, the coroutine reference is cleared so that the next message starts
 * a new one. The component registers for messages on Start and unregisters in OnDestroy.
 */
using GameData.LionRush;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Drarevio.Library.Localization;
using Drarevio.Library.Event;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
	public class QuestHUDIndicator : MonoBehaviour, IGameMessageListener
	{
		private const float Duration = 2f;
		private const float UpdateFrequency = 0.03f;

		public UIPlayTween Animator;
		public UISprite BadgeIcon;
		public Drarevio.Library.Localization.Localizable Message;
		public CoroutineRealtimeData CoroutineData;
		public Queue<GameData.LionRush.LionRushQuest> AchievementQueue;

		string IGameMessageListener.SubscribedMessage
		{
			get
			{
				return GameMessageHelper.GetMessageKey(GameMessageKey.QuestAchievementIndicator);
			}
		}

		bool IGameMessageListener.ProcessMessage(GameMessage message)
		{
			object data;
			bool processed = message.TryGetData(typeof(GameData.LionRush.LionRushQuest).Name, out data);

			if (processed)
			{
				// The tween target is activated as soon as the message holds quest data, even if
				// that value turns out not to be a quest.
				Animator.tweenTarget.SetActive(true);
				GameData.LionRush.LionRushQuest quest = data as GameData.LionRush.LionRushQuest;
				processed = (quest != null);

				if (processed)
				{
					if (AchievementQueue == null)
					{
						AchievementQueue = new Queue<GameData.LionRush.LionRushQuest>();
					}

					AchievementQueue.Enqueue(quest);
					// Starts the drain coroutine only when none is running; otherwise the running
					// one picks this quest up from the queue.
					PopupQuestAchievement();
				}
			}

			return processed;
		}
		public Coroutine IndicatorCoroutine
		{
			get;
			set;
		}

		private void Start()
		{
			GameMessenger.RegisterMessageClient(this);
		}

		private void OnDestroy()
		{
			GameMessenger.UnregisterMessageClient(this);
		}

		public void PopupQuestAchievement()
		{
			if (IndicatorCoroutine == null)
			{
				IndicatorCoroutine = StartCoroutine(Popup());
			}
		}

		IEnumerator Popup()
		{
			if (CoroutineData == null)
			{
				CoroutineData = new CoroutineRealtimeData();
			}
			CoroutineData.Reset();

			yield return StartCoroutine(Display());
		}

		IEnumerator Display()
		{
			while (true)
			{
				GameData.LionRush.LionRushQuest quest;

				try
				{
					quest = AchievementQueue.Dequeue();
				}
				catch (System.InvalidOperationException)
				{
					// Dequeue throws once the queue is empty, which ends the drain; clearing
					// IndicatorCoroutine below lets the next message start another.
					break;
				}

				CoroutineData.Start(Duration, UpdateFrequency);
				yield return StartCoroutine(DisplayInstance(quest));
				yield return CoroutineData.FixedDelta;
				CoroutineData.Reset();
			}

			IndicatorCoroutine = null;
		}

		void StartDisplay()
		{
			AudioPlayerManager.SFXPlayer.Play(SFXCommon.QuestAchievement);
			Animator.Play(true);
		}
		
		void EndDisplay()
		{
			Animator.Play(false);
		}

		IEnumerator DisplayInstance(GameData.LionRush.LionRushQuest quest)
		{
			BadgeIcon.spriteName = quest.Badge;

			while (true)
			{
				// Waits frame by frame until the message label is active in the hierarchy before
				// setting its text.
				if (this.Message.gameObject.activeInHierarchy)
				{
					break;
				}

				yield return new WaitForEndOfFrame();
			}

			this.Message.SetKey(quest.Name, new string[]
			{
				quest.GetQuestFirstObjectiveAmount().ToString()
			});
			GUIManager.instance.RefreshStepMultiplier();
			StartDisplay();

			while(true)
			{
				// Holds the popup until CoroutineData reports that the time given to Start is up.
				yield return CoroutineData.FixedDelta;

				if (CoroutineData.IsTimeUp)
				{
					break;
				}
			}

			EndDisplay();
		}
	}
}
