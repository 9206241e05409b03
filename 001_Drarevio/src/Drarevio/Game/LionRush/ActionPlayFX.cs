/*
 * PlayMaker state action that plays the chosen SFXCommon sound on the SFX player when its state is
 * entered; TriggerSFX can also be called directly.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionPlayFX : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        [RequiredField]
        [ObjectType(typeof(SFXCommon))]
        [Title("Game BGM Type")]
        public SFXCommon SFX;

        public override void OnEnter()
        {
            this.TriggerSFX();
        }

        public void TriggerSFX()
        {
            AudioPlayerManager.SFXPlayer.Play(this.SFX);
        }
    }
}
