/*
 * Fills in one quest row. SetupView shows the badge, localized title and description, reward and
 * progress. It hides the progress label and bar for quests with several objectives or a zero
 * amount. UpdateProgress draws only while the progress label is active, and CompleteQuest fills
 * the progress and lifts the mask.
 */
using GameData.LionRush;
using System;
using UnityEngine;
using Drarevio.Library.Localization;

namespace Drarevio.Game.LionRush
{
	public class QuestObjectiveView : MonoBehaviour
	{
		public UISprite TransparentMask;
		public UISprite ObjectiveIconBadge;
		public UISprite ObjectiveIconReward;
		public Localizable ObjectiveTitle;
		public Localizable ObjectiveDescription;
		public Localizable ObjectiveRewardLabel;
		public UILabel ObjectiveRewardValue;
		public UILabel ObjectiveProgress;
		public UISlider ObjectiveProgressBar;

		public int TargetProgressAmount
		{
			get;
			set;
		}

		public void SetupView(GameData.LionRush.LionRushQuest questSpec, long currentValue)
		{
			this.ObjectiveRewardLabel.gameObject.SetActive(false);
			ToggleBadge(false);
			TransparentMask.enabled = true;

			ObjectiveIconBadge.name = questSpec.Badge;
			ObjectiveIconBadge.spriteName = questSpec.Badge;
			// Stored so that UpdateProgress and CompleteQuest can clamp and fill against it.
			TargetProgressAmount = questSpec.GetQuestTargetObjectiveValue();
			ObjectiveTitle.SetKey(questSpec.Name, new string[] {
				questSpec.GetQuestFirstObjectiveAmount().ToString()
			});
			ObjectiveDescription.SetKey(questSpec.Description, new string[] {
				questSpec.GetQuestFirstObjectiveAmount().ToString()
			});

			if (questSpec.Objectives.Count > 1 || questSpec.GetQuestFirstObjectiveAmount() == 0)
			{
				this.ObjectiveProgress.gameObject.SetActive(false);
				this.ObjectiveProgressBar.gameObject.SetActive(false);
			}

			DisplayFormat.DisplayScore(ObjectiveRewardValue, questSpec.CoinReward);
			UpdateProgress(currentValue);
		}

		public void UpdateProgress(long progressValue)
		{
			if (ObjectiveProgress.gameObject.activeSelf)
			{
				// Progress is clamped to the target. With a target of 10, progress 14 shows
				// "10/10" and a full bar, while progress 4 shows "4/10" and a bar of 0.4.
				DisplayFormat.DisplayProgress(ObjectiveProgress, Math.Min(progressValue, TargetProgressAmount), TargetProgressAmount);
				ObjectiveProgressBar.value = Mathf.Min(1.0f, (float) progressValue / TargetProgressAmount);
			}
		}

		public void CompleteQuest()
		{
			UpdateProgress(TargetProgressAmount);
			ToggleBadge(true);
		}

		public void ToggleBadge(bool show)
		{
			// The mask covers the row while the badge is hidden; showing the badge disables it.
			TransparentMask.enabled = !show;
		}
	}
}
