/*
 * PlayMaker state action run when a section transition state exits: it advances the run to the
 * next section, then shows the HUD and turns input back on, both of which ActionJumpTrigger
 * switched off.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;
    using Drarevio.Game.LionRush.Message;

    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionSectionTransition : FsmStateAction
    {
        public FsmOwnerDefault gameObject;

        public override void OnExit()
        {
            GamePersistent.GetCacheInterface.CurrentStats.NextSection();

            // turn on hud
            UIPresentationDelegate.Show(GameMessageKey.GameHUDDisplay);

            //Enable input
            InputController.instance.enabled = true;
        }
    }
}
