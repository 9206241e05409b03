/*
 * Shows and hides one UI panel in response to game messages. Each instance registers in Start as a
 * listener for its SubscribeMessageKey. The static Show and Hide send a Show or Hide message for a
 * key, and ProcessMessage passes it through ActionDelegate to ShowUIPresentation or
 * HideUIPresentation. On hide, the tween plays in reverse only when NotTweenPlayGroup is set.
 * OnTweenFinished then sends any pending FSM transition and runs the post-tween action, which
 * disables the panel after a hide. OnActionRequested hides the panel and holds back a transition
 * until that point.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Drarevio.Library.Event;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
    public class UIPresentationDelegate : MonoBehaviour, IGameMessageListener
    {
        // events
        public GameMessageKey SubscribeMessageKey;

        public UITweener Animator;

        /// <summary>
        /// Starts as a no-op. HideUIPresentation swaps in PostHideAction, which sets it back to a
        /// no-op after it runs, so a later OnTweenFinished with no new hide does nothing beyond
        /// sending a transition.
        /// </summary>
        private Action PostTweenAction = () => { };
        private Dictionary<string, Action> ActionDelegate;

        /// <summary>
        /// A transition held back until OnTweenFinished; None means nothing is pending.
        /// </summary>
        private GameTransitionEvent TransitionEvent { get; set; }

        public bool NotTweenPlayGroup;

        #region IGameMessageListener implementation

        string IGameMessageListener.SubscribedMessage
        {
            get
            {
                return GameMessageHelper.GetMessageKey(SubscribeMessageKey);
            }
        }

        bool IGameMessageListener.ProcessMessage(GameMessage message)
        {
            bool isProcessed = Enum.IsDefined(typeof(GameMessageParameterKey), message.Message);
            // The switch decides the result. Only Show and Hide return true, after the matching
            // action is run from ActionDelegate, which is looked up by the message text.
            switch((GameMessageParameterKey)Enum.Parse(typeof(GameMessageParameterKey), message.Message))
            {
                case GameMessageParameterKey.Show:
                case GameMessageParameterKey.Hide:
                    ActionDelegate[message.Message]();
                    isProcessed = true;
                    break;
                default:
                    isProcessed = false;
                    break;
            }
            return isProcessed;
        }

        #endregion

        #region delegates

        private EventDelegate OnFinishDelegate;

        private void Awake()
        {
            TransitionEvent = GameTransitionEvent.None;
            OnFinishDelegate = new EventDelegate(OnHide);
        }

        #endregion

        private void Start()
        {
            // Keys are the Name() strings of Show and Hide, the same strings the static Show and
            // Hide put in their messages, so ProcessMessage can find the action by message text.
            ActionDelegate = new Dictionary<string, Action>(2)
                {
                    {GameMessageParameterKey.Show.Name(), ShowUIPresentation},
                    {GameMessageParameterKey.Hide.Name(), HideUIPresentation}
                };
            GameMessenger.RegisterMessageClient(this);
        }

        private void OnDestroy()
        {
            GameMessenger.UnregisterMessageClient(this);
            ActionDelegate.Clear();
            ActionDelegate = null;
        }

        private void ShowUIPresentation()
        {
            TransitionEvent = GameTransitionEvent.None;
            var panel = this.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.enabled = true;
            }

            if (NotTweenPlayGroup)
            {
                Animator.PlayForward();
            }

            UICameraMask.ToggleUILayerMask(false);
        }

        private void HideUIPresentation()
        {
            PostTweenAction = PostHideAction;
            if (NotTweenPlayGroup)
            {
                Animator.PlayReverse();
            }

            // OnHide removes this delegate when the tween finishes, so repeated hides do not stack
            // handlers.
            Animator.AddOnFinished(OnFinishDelegate);
            AudioPlayerManager.SFXPlayer.Play(SFXFrontEnd.Swipe);
        }

        private void OnHide()
        {
            Animator.RemoveOnFinished(OnFinishDelegate);
        }

        private void PostHideAction()
        {
            var panel = this.gameObject.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.enabled = false;
            }

            PostTweenAction = () => { };
        }

        public void OnActionRequested(GameTransitionEvent transition)
        {
            TransitionEvent = transition;
            HideUIPresentation();
        }

        public void OnTweenFinished()
        {
            // Sent before PostTweenAction and then cleared, so a transition requested through
            // OnActionRequested goes out once.
            if (TransitionEvent != GameTransitionEvent.None)
            {
                GameMessageHelper.SendFSMTransitionEvent(TransitionEvent);
                TransitionEvent = GameTransitionEvent.None;
            }
            PostTweenAction();
        }

        public void TriggerAction(GameTransitionEvent transition)
        {
            if (transition != GameTransitionEvent.None)
            {
                // Set to true before the transition is sent; ShowUIPresentation sets it back to
                // false when a panel appears.
                UICameraMask.ToggleUILayerMask(true);

                GameMessageHelper.SendFSMTransitionEvent(transition);
            }
        }

        public static void Show(GameMessageKey msgKey)
        {
            var message = GameMessageHelper.GetMessage(
                msgKey,
                GameMessageParameterKey.Show.Name(),
                null
            );
            GameMessenger.SendMessage(message);

            // Progress is sent like the others but tracks no analytics screen, and keys not listed
            // are not tracked either.
            switch (msgKey)
            {
                case GameMessageKey.ScoreSummary:
                    AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.Score);
                    break;
                case GameMessageKey.Progress:
                    break;
                case GameMessageKey.DailySpin:
                    AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.Spin);
                    break;
                case GameMessageKey.Options:
                    AnalyticsManager.TrackScreen(AnalyticsManager.AnalyticsScreenType.Settings);
                    break;
            }
        }

        public static void Hide(GameMessageKey msgKey)
        {
            var message = GameMessageHelper.GetMessage(
                msgKey,
                GameMessageParameterKey.Hide.Name(),
                null
            );
            GameMessenger.SendMessage(message);
        }
    }
}
