/*
 * Specializes the generic state-action delegator for string keys and QuestObjectiveProgress
 * values, passing delegateCount unchanged to the base.
 */
using UnityEngine;

using Drarevio.Library.Pattern;

namespace Drarevio.Game.LionRush
{
    public class StateActionDelegatorQuestObjective : AbstractStateActionDelegator<string, QuestObjectiveProgress>
    {
        public StateActionDelegatorQuestObjective(int delegateCount)
            : base(delegateCount)
        {
        }
    }
}
