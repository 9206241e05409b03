/*
 * Derives a quest's completion target: 0 with no objectives, the first objective's Amount with
 * exactly one, and 1 with two or more.
 */
using System;
using Drarevio.Library.Data;

namespace GameData.LionRush
{	
	public static class LionRushQuestExtension
	{
		#region Objective Logic
		public static int GetQuestTargetObjectiveValue(this LionRushQuest quest)
		{
			int targetObjectiveValue = 0;

			switch (quest.Objectives.Count)
			{
				case 0: 
					targetObjectiveValue = 0; 
					break;
				case 1: 
					targetObjectiveValue = quest.GetQuestFirstObjectiveAmount(); 
					break;
				default: 
					targetObjectiveValue = 1; 
					break;
			}

			return targetObjectiveValue;
		}

		public static int GetQuestFirstObjectiveAmount(this LionRushQuest quest)
		{
			// A null quest, null or empty objectives, or a first objective that converts to null
			// all yield 0.
			if((quest != null) && (quest.Objectives != null) && (quest.Objectives.Count > 0))
			{
				var objectiveSpec = quest.Objectives[0].As<LionRushObjective>();
				if (objectiveSpec != null)
				{
					return objectiveSpec.Amount;
				}
			}

			return 0;
		}
		#endregion


	}
}
