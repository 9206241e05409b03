/*
 * PlayMaker state action that plays the chosen BGMType on the BGM player when its state is
 * entered; TriggerBGM is public, so the same playback can also be started directly.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionPlayBGM : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [ObjectType(typeof(BGMType))]
        [Title("Game BGM Type")]
        public BGMType BGM;

        public override void OnEnter()
        {
            this.TriggerBGM();
        }

        public void TriggerBGM()
        {
            AudioPlayerManager.BGMPlayer.Play(this.BGM);
        }
    }
}
