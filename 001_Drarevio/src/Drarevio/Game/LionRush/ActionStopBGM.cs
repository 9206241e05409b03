/*
 * PlayMaker state action that stops the background music player as soon as its state is entered.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionStopBGM : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public override void OnEnter()
        {
            this.StopBGM();
        }

        public void StopBGM()
        {
            AudioPlayerManager.BGMPlayer.Stop();
        }
    }
}
