/*
 * Lists every quest and its progress in a grid. InitializeView fills in the summary text and
 * builds one cloned objective view per quest, one frame apart and in Order sequence. It then marks
 * completed quests and updates partial progress. RefreshView repeats that update from the
 * tracker's current achievement.
 */
using GameData.LionRush;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Drarevio.Library.Localization;

namespace Drarevio.Game.LionRush
{
	public class QuestListView : MonoBehaviour
	{
		public UIToggle ToggleButton;
		public UIGrid GridDisplayer;
		public List<QuestObjectiveView> ObjectiveList;
		public Localizable MultiplierDescription;
		public Localizable QuestProgress;
		public UISlider QuestProgressBar;
		public QuestObjectiveView ObjectiveViewTemplate;

		WaitForEndOfFrame CoroutinePerFrame = new WaitForEndOfFrame();

		public bool IsCurrentView
		{
			get
			{
				return ToggleButton.value;
			}
		}

		public Transform ObjectiveViewParent
		{
			get
			{
				return ObjectiveViewTemplate.gameObject.transform.parent;
			}
		}

		public void RefreshView()
		{
			UpdateView(QuestTracker.Instance.Achievement);
		}

		public void UpdateView(QuestAchievement achievement)
		{
			if (!gameObject.activeSelf || achievement == null)
			{
				return;
			}

			// ObjectiveList[i] is paired with quest i of AchievementList, QuestSpecData and
			// QuestProgressList, so the list must hold at least TotalQuestCount views in that same
			// order.
			for (int i = 0; i < achievement.TotalQuestCount; i++)
			{
				if (achievement.AchievementList.Get(i))
				{
					ObjectiveList[i].CompleteQuest();
				}
				else
				{
					ObjectiveList[i].ToggleBadge(false);

					// Progress is shown only for targets above 1, and it is taken from the first
					// objective's current value.
					if (achievement.QuestSpecData[i].GetQuestTargetObjectiveValue() > 1)
					{
						ObjectiveList[i].UpdateProgress(achievement.QuestProgressList[i].ObjectiveProgressList[0].CurrentProgress);
					}
				}
			}

			RefreshQuestProgressSummary(achievement);
		}

		private void RefreshQuestProgressSummary(QuestAchievement achievement)
		{
			int count = achievement.AchievementCount;
			MultiplierDescription.UpdateParams(new string[]
			{
				count.ToString()
			});
			// For example, 3 of 12 quests gives a bar value of 0.25 and the text "3/12".
			QuestProgressBar.value = (float) count / (float) achievement.TotalQuestCount;
			QuestProgress.UpdateParams(new string[]
			{
				string.Format("{0}/{1}", count, achievement.TotalQuestCount)
			});
		}

		public void InitializeView(QuestAchievement achievement)
		{
			StartCoroutine(CoroutineInitialize(achievement));
		}

		IEnumerator CoroutineInitialize(QuestAchievement achievement)
		{
			RefreshQuestProgressSummary(achievement);
			yield return StartCoroutine(BuildUpQuestObjectiveView(achievement.QuestSpecData));
			UpdateView(achievement);
			GridDisplayer.Reposition();
		}

		public IEnumerator BuildUpQuestObjectiveView(List<GameData.LionRush.LionRushQuest> questList)
		{
			// Sorted by Order into a new list with ToList, so the source list keeps its own order.
			foreach (var quest in questList.OrderBy( each => each.Order ).ToList())
			{
				ObjectiveList.Add(CreateObjectiveViewInstance(quest));
				yield return CoroutinePerFrame;
			}

			GridDisplayer.Reposition();
		}

		public QuestObjectiveView CreateObjectiveViewInstance(GameData.LionRush.LionRushQuest questSpec)
		{
			GameObject instance = Instantiate(ObjectiveViewTemplate.gameObject);
			// Assigning the parent keeps the world scale, so localScale is reset to one
			// afterwards.
			instance.transform.parent = ObjectiveViewParent;
			instance.transform.localScale = Vector3.one;
			// D2 pads the order to two digits, so order 3 becomes "03." followed by the quest
			// name.
			instance.name = string.Format("{0:D2}.{1}", questSpec.Order, questSpec.Name);

			QuestObjectiveView view = instance.GetComponent<QuestObjectiveView>();
			view.SetupView(questSpec, 0);
			return view;
		}
	}
}
