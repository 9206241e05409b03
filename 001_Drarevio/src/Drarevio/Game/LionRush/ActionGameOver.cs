/*
 * PlayMaker state action that, when its state exits, broadcasts the GameOver message through
 * GameMessenger, keyed by the enum's name string, with null extra arguments.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;
    using Drarevio.Library.Event;
    using Drarevio.Game.LionRush.Message;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionGameOver : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public override void OnExit()
        {
            GameMessenger.SendMessage(GameMessageHelper.GetMessageKey(GameMessageKey.GameOver), null, null);
        }
    }
}
