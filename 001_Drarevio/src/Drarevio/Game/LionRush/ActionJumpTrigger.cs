/*
 * PlayMaker state action run on entering the jump state: it disables player input, hides the game
 * HUD, stops the ambient sound and plays the flying effect. On exit, ActionSectionTransition
 * undoes the input and HUD changes.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using Drarevio.Library.Event;
    using Drarevio.Library.Pattern;

    using HutongGames.PlayMaker;
    using Drarevio.Game.LionRush.Message;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionJumpTrigger : FsmStateAction
    {
        public FsmOwnerDefault gameObject;


        public override void OnEnter()
        {
            //Disable input
            InputController.instance.enabled = false;

            // turn off hud
            UIPresentationDelegate.Hide(GameMessageKey.GameHUDDisplay);

            // Allow this event because the input has been disabled
            AudioPlayerManager.AmbientPlayer.Stop();
            AudioPlayerManager.SFXPlayer.Play(SFXAmbientType.AmbientFlying);
        }
    }
}
