/*
 * PlayMaker state action that sends the configured GameTransitionEvent to the game's listener
 * through GameMessageHelper. It fires when its state is entered or exited, as chosen by
 * TriggerCondition, which defaults to Exit. If the event is None, an error is logged and nothing
 * is sent.
 */
namespace Drarevio.Game.LionRush
{
    using UnityEngine;

    using HutongGames.PlayMaker;
    using Drarevio.Debug;
    using Drarevio.Game.LionRush.Message;

    /// <summary>
    /// Send Game Trantition Event To Listener
    /// </summary>
    [ActionCategory(ActionCategory.StateMachine)]
    public class ActionFSMTransition : FsmStateAction
    {
        public enum Stage
        {
            Enter,
            Update,
            Exit
        }

        public FsmOwnerDefault gameObject;

        /// <summary>
        /// Record current event name
        /// </summary>
        [RequiredField]
        [ObjectType(typeof(GameTransitionEvent))]
        [Title("Game FSM Transition Event")]
        public GameTransitionEvent TransitionEvent;

        /// <summary>
        /// Enter State -- send the event at enter state, etc.
        /// </summary>
        [RequiredField]
        [Title("When")]
        [ObjectType(typeof(Stage))]
        public ActionFSMTransition.Stage TriggerCondition = Stage.Exit;


        /// <summary>
        /// PlayMaker calls Reset to restore defaults, and it sets the event back to None, so the
        /// action logs an error until a real event is picked in the inspector.
        /// </summary>
        public override void Reset()
        {
            this.gameObject = null;
            this.TransitionEvent = GameTransitionEvent.None;
        }

        public override void OnEnter()
        {
            if (this.TriggerCondition == Stage.Enter)
            {
                this.TriggerTransition();
            }
        }

        public override void OnExit()
        {
            if (this.TriggerCondition == Stage.Exit)
            {
                this.TriggerTransition();
            }
        }

        private void TriggerTransition()
        {
            if (this.TransitionEvent == GameTransitionEvent.None)
            {
                DrarevioDebug.LogError("No transition defined");
                return;
            }

            GameMessageHelper.SendFSMTransitionEvent(this.TransitionEvent);
        }
    }
}
