/*
 * Runs the end-of-run summary panel. Setup clears the labels, quest views and record indicator
 * before choosing the character image. The Display coroutines then count each figure up on its
 * label. Quest rewards raised during DisplayQuestSummary update both the coin label and the cached
 * stats.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameData.LionRush;

namespace Drarevio.Game.LionRush
{
	public class DisplaySummary : MonoBehaviour
	{
		private static string[] CharacterImageList =
		{
			"score_Max",
			"score_Leena"
		};

		public UILabel Score;
		public UILabel StepCounter;
		public UILabel OrbCounter;
		public UILabel Coin;
		public UILabel PortalCoin;
		public UISprite CharacterImage;
		public UIPlayTween NewRecordIndicator;
		public QuestScoreSummary QuestSummary;

		public void Setup()
		{
			Cleanup();
			// CharacterIndex must be 0 or 1, the only indexes of CharacterImageList.
			CharacterImage.spriteName = CharacterImageList[GamePersistent.GetCacheInterface.PlayerProfile.CharacterIndex];
		}

		public void Setup(long portalCoin)
		{
			Setup();
			DisplayFormat.DisplayScore(Coin, 0);
			DisplayFormat.DisplayScore(PortalCoin, portalCoin);
		}

		public void Cleanup()
		{
			Score.text = StepCounter.text = OrbCounter.text = Coin.text = PortalCoin.text = String.Empty;
			QuestSummary.Cleanup();
			DisplayHighScore(false);
		}

		public void DisplayHighScore(bool show)
		{
			if (show)
			{
				AudioPlayerManager.SFXPlayer.Play(SFXCommon.QuestAchievement);

				// The sound plays on every show, but the tween runs only if the profile flags a
				// new high score and the indicator is assigned.
				if (GamePersistent.GetCacheInterface.PlayerProfile.HasNewHightScore)
				{
					if (NewRecordIndicator)
					{
						NewRecordIndicator.tweenTarget.SetActive(true);
						NewRecordIndicator.Play(true);

					}
				}
			}
			else if (NewRecordIndicator.gameObject.activeInHierarchy)
			{
				// This is reached only when hiding and the indicator is active in the hierarchy;
				// otherwise hiding changes nothing.
				NewRecordIndicator.tweenTarget.SetActive(false);
				NewRecordIndicator.Reset();

			}

		}

		public IEnumerator DisplayScore(long finalScore)
		{
			yield return StartCoroutine(DisplayFormat.CountDown(finalScore, Score, 0.3f, 0));
		}

		public IEnumerator DisplayStepCount(long amount)
		{
			yield return StartCoroutine(DisplayFormat.CountDown(amount, StepCounter, 0.3f, 0));
		}

		public IEnumerator DisplayOrbCollections(long amount)
		{
			yield return StartCoroutine(DisplayFormat.CountDown(amount, OrbCounter, 0.3f, 0));
		}

		public IEnumerator DisplayCoins(long amount)
		{
			yield return StartCoroutine(DisplayFormat.CountDown(amount, Coin, 0.3f, 0));
		}

		public IEnumerator DisplayPortalCoin(long newAmount, long portalCoin)
		{
			// Counts from the previous portal-coin total rather than from zero, and over 1.2 s
			// instead of 0.3 s.
			yield return StartCoroutine(DisplayFormat.CountDown(newAmount, PortalCoin, 1.2f, portalCoin));
		}

		public IEnumerator DisplayQuestSummary(QuestAchievement achievement)
		{
			if (achievement.NewlyUnlockedList.Count > 0)
			{
				// The handler is subscribed only while the quest views build, so rewards reach the
				// coin label only during this step.
				QuestSummary.OnReward += OnReceiveReward;
				yield return StartCoroutine(QuestSummary.BuildUpQuestObjectiveView(achievement));
				QuestSummary.OnReward -= OnReceiveReward;
				yield return new WaitForSeconds(0.5f);
			}

			yield return null;
		}

		private void OnReceiveReward(int coinReward)
		{
			// The arguments are read before the add below. With 120 coins and a reward of 50, the
			// label counts from 120 to 170 and the stats then hold 170.
			StartCoroutine(DisplayFormat.CountDown(GamePersistent.GetCacheInterface.CurrentStats.Coins + coinReward, Coin, GamePersistent.GetCacheInterface.CurrentStats.Coins));
			GamePersistent.GetCacheInterface.CurrentStats.Coins += coinReward;
		}
	}
}
