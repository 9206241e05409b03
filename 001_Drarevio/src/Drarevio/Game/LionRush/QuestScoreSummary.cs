/*
 * Shows the quests completed this run as filled rows. BuildUpQuestObjectiveView plays the panel
 * in, then handles each newly unlocked quest in turn. For each one it adds a completed view,
 * reports it to analytics and raises OnReward with its coin reward, then plays a sound and waits a
 * second before the next. Cleanup plays the panel out and destroys every view it created.
 */
using GameData.LionRush;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
	public class QuestScoreSummary : MonoBehaviour
	{
		public UIGrid GridDisplayer;
		public List<QuestObjectiveView> ObjectiveList;
		public UITweener Animator;
		public QuestObjectiveView ObjectiveViewTemplate;
		public Action<int> OnReward;

		public Transform ObjectiveViewParent
		{
			get
			{
				return ObjectiveViewTemplate.gameObject.transform.parent;
			}
		}
		
		public void InitializeView(QuestAchievement achievement)
		{
			StartCoroutine(BuildUpQuestObjectiveView(achievement));
		}

		public void Cleanup()
		{
			Animator.PlayReverse();
			ObjectiveList.ForEach( each => { Destroy(each.gameObject); });
			ObjectiveList.Clear();
		}

		public IEnumerator BuildUpQuestObjectiveView(QuestAchievement achievement)
		{
			if (ObjectiveList == null)
			{
				ObjectiveList = new List<QuestObjectiveView>(achievement.NewlyUnlockedList.Count);
			}

			Animator.PlayForward();
			yield return new WaitForSeconds(0.2f);

			// NewlyUnlockedList holds indexes into QuestSpecData, not the quests themselves.
			foreach (var questIndex in achievement.NewlyUnlockedList)
			{
				var quest = achievement.QuestSpecData[questIndex];
				ObjectiveList.Add(CreateObjectiveViewInstance(quest));
				AnalyticsManager.TrackQuestCompleted(quest.Id);

				if (OnReward != null)
				{
					OnReward(quest.CoinReward);
				}

				yield return StartCoroutine(PostEffect());
			}
		}

		IEnumerator PostEffect()
		{
			AudioPlayerManager.SFXPlayer.Play(SFXCommon.QuestAchievement);
			yield return new WaitForSeconds(1f);
		}

		public QuestObjectiveView CreateObjectiveViewInstance(GameData.LionRush.LionRushQuest questSpec)
		{
			GameObject instance = Instantiate(ObjectiveViewTemplate.gameObject);
			instance.SetActive(true);
			instance.name = string.Format("{0:D2}.{1}", questSpec.Order, questSpec.Name);

			QuestObjectiveView view = instance.GetComponent<QuestObjectiveView>();
			// Setting up at the target value and completing at once makes each row appear full and
			// unmasked.
			view.SetupView(questSpec, questSpec.GetQuestTargetObjectiveValue());
			view.CompleteQuest();
			// The clone is reparented after setup and its scale reset to one, and the grid is
			// repositioned for every added row.
			instance.transform.parent = ObjectiveViewParent;
			instance.transform.localScale = Vector3.one;
			GridDisplayer.Reposition();

			return view;
		}
	}
}
