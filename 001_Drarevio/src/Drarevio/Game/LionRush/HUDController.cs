/*
 * Drives the in-run HUD: counters for steps, orbs, revive tokens and the step multiplier, an
 * active power-up icon with a draining meter and a speech bubble, and a tutorial overlay. Awake
 * publishes this instance through GUIManager.instance, so other code drives the HUD through the
 * GUIManager overrides. Start builds a table that maps the Show and Hide parameter names to
 * ShowHUD and HideHUD, and only then registers with GameMessenger, so each GameHUDDisplay message
 * is routed through that table. activatePowerUp starts two coroutines that share
 * PowerUpIndicatorData and PowerUpMeter: one drains the meter over the power-up's length, and the
 * other shows a speech bubble until the meter falls below half.
 */
using GameData.LionRush;
using Drarevio.Library.Data;
using Drarevio.Library.Event;
using Drarevio.Library.Localization;
using Drarevio.Library.Pattern;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
    /// <summary>
    /// Class responsible for controlling the HUD display for stuff like CoinCount, Score, etc.
    /// </summary>
    public sealed class HUDController : GUIManager, IGameMessageListener
    {
        #region Property
        #region IGameMessageListener
        /// <summary>
        /// Gets the key/topic of game events that this client subscribed to
        /// </summary>
        string IGameMessageListener.SubscribedMessage
        {
            get { return GameMessageKey.GameHUDDisplay.GetMessageKey(); }
        }
        bool IGameMessageListener.ProcessMessage(GameMessage message)
        {
            // The message name must be one of the two keys added in Start; any other name makes
            // the dictionary indexer throw KeyNotFoundException. A handled message always reports
            // true.
            delegateAction[message.Message]();
            return true;
        }
        #endregion

        public PowerUpNPCType ActivePowerUp { get; private set; }
        public bool IsPowerUpActive { get; private set; }
        #endregion

        #region Member Variable
        #region Serializable
        public UIPlayAnimation UIAnimator;
        public UITweener TopLeftAnimator;
        public UILabel StepCount, OrbCount, ReviveTokenCount, MultiplierCount;
        public GameObject MultiplierObject, ReviveTokenObject;

        public GameObject HUDTop;

        public UISprite IconActivePowerUpNPC;
        public UISlider PowerUpMeter;
        /// <summary>
        /// Seconds between meter ticks. It is read when Reset builds the wait object and again for
        /// each per-tick drain amount, so a change made after Start only affects the drain amount.
        /// </summary>
        public float PowerUpUpdateFrequency = .05f;
        /// <summary>
        /// Shared by both power-up coroutines: it holds the start time, the duration and the reused
        /// wait object that paces their loops.
        /// </summary>
        private CoroutineData PowerUpIndicatorData;

        public Localizable Speech;
        public UISprite SpeechBubble;

        public UITweener TopRightMenuAnimator;

        public GameObject TutorialPanel;
        public UISprite TutorialIcon;
        public Localizable TutorialText;
        public UISprite TutorialFinger;
        public Animation TutorialFingerAnimator;

        #endregion

        #region Private
        private EventDelegate ActionDelegator { get; set; }

        /// <summary>
        /// Facade delegation between command and implementation methods
        /// </summary>
        private Dictionary<string, Action> delegateAction { get; set; }
        #endregion
        #endregion

        #region Monobehavior Event
        private void Awake()
        {
            // Static hand-off that lets code holding only the GUIManager type reach this HUD.
            GUIManager.instance = this;
        }

        private void Start()
        {
            // Capacity of two matches the two commands registered below.
            this.delegateAction = new Dictionary<string, Action>(2);
            this.delegateAction.Add(GameMessageParameterKey.Show.Name(), this.ShowHUD);
            this.delegateAction.Add(GameMessageParameterKey.Hide.Name(), this.HideHUD);

            // Disabling the tweeners keeps them from playing on their own at load; ShowHUD and
            // HideHUD start them explicitly.
            this.TopLeftAnimator.enabled = false;
            this.TopRightMenuAnimator.enabled = false;

            // Reset must run before any power-up starts, because it creates the
            // PowerUpIndicatorData those coroutines dereference.
            this.Reset();
            // Registration comes last so no message can arrive before delegateAction exists.
            GameMessenger.RegisterMessageClient(this);
        }

        private void OnDestroy()
        {
            // Unregisters after clearing the table, so the messenger keeps no reference to this
            // destroyed listener.
            this.PowerUpIndicatorData = null;

            this.delegateAction.Clear();
            this.delegateAction = null;
            GameMessenger.UnregisterMessageClient(this);
        }
        #endregion

        #region Method
        /// <summary>
        /// Hides or shows only the top HUD container; tutorial and speech objects are left as they
        /// are.
        /// </summary>
        public override void Toggle(bool enableHUD)
        {
            this.HUDTop.SetActive(enableHUD);
        }

        public void Reset()
        {
            DisplayFormat.DisplayScore(this.StepCount, 0);
            DisplayFormat.DisplayScore(this.OrbCount, 0);
            DisplayFormat.DisplayScore(this.ReviveTokenCount, 0);
            DisplayFormat.DisplayMultiplier(this.MultiplierCount, 0);

            // A new data object is made on every Reset, so a run never inherits the duration or
            // start time of an earlier power-up. The WaitForSeconds is created once here and
            // yielded on every tick.
            this.PowerUpIndicatorData = new CoroutineData();
            this.PowerUpIndicatorData.fixedDelta = new WaitForSeconds(this.PowerUpUpdateFrequency);
            this.MultiplierObject.SetActive(false);
        }

        public override void RefreshReviveToken()
        {
            // The token group is visible only when at least one token is held; the label is still
            // updated when it is hidden.
            this.ReviveTokenObject.SetActive(GamePersistent.GetCacheInterface.InventoryReviveToken > 0 ? true : false);
            this.ReviveTokenCount.text = string.Format("{0}", GamePersistent.GetCacheInterface.InventoryReviveToken);
        }

        public int StepMultiplierAmount { get; private set; }
        public override void RefreshStepMultiplier()
        {
            // Total multiplier is the bought inventory multiplier plus the number of achievements,
            // with a missing achievement record counting as zero. Example: inventory 1 and 2
            // achievements give 3.
            this.StepMultiplierAmount = GamePersistent.GetCacheInterface.InventoryStepMultiplier + (SingletonGeneric<QuestTracker>.Instance.Achievement == null ? 0 : SingletonGeneric<QuestTracker>.Instance.Achievement.AchievementCount);
            // A total of 0 or 1 hides the multiplier badge; only 2 or more shows it.
            this.MultiplierObject.SetActive(this.StepMultiplierAmount > 1 ? true : false);
            DisplayFormat.DisplayMultiplier(this.MultiplierCount, StepMultiplierAmount);
        }

        /// <summary>
        /// Coin counts are written to the OrbCount label; the int and long overloads behave the
        /// same.
        /// </summary>
        public override void setInGameCoinCount(int collected)
        {
            DisplayFormat.DisplayScore(this.OrbCount, collected);
        }
        public override void setInGameCoinCount(long collected)
        {
            DisplayFormat.DisplayScore(this.OrbCount, collected);
        }

        public override void setInGameScore(int stepsRunning)
        {
            DisplayFormat.DisplayScore(this.StepCount, stepsRunning);
        }
        public override void setInGameScore(long stepsRunning)
        {
            DisplayFormat.DisplayScore(this.StepCount, stepsRunning);
        }

        /// <summary>
        /// Drains PowerUpMeter in fixed steps until the power-up's real-time duration has passed,
        /// then ends without touching the icon.
        /// </summary>
        private IEnumerator DisplayPowerUpIndicator()
        {
            this.PowerUpIndicatorData.startTime = Time.realtimeSinceStartup;
            float elapsedTime = 0;
            // Each tick removes the fraction of the meter matching one update period. Example: a
            // 0.05 s period and a 10 s power-up give 0.005 per tick, about 200 ticks from 1 to 0.
            float meterDelta = this.PowerUpUpdateFrequency / this.PowerUpIndicatorData.duration;

            while (true)
            {
                // The meter is lowered before the time check, so at least one step is always
                // taken.
                this.PowerUpMeter.value -= meterDelta;

                // Elapsed time uses realtimeSinceStartup, so the end of the loop does not depend
                // on Time.timeScale.
                elapsedTime = Time.realtimeSinceStartup - this.PowerUpIndicatorData.startTime;
                if (elapsedTime >= this.PowerUpIndicatorData.duration)
                {
                    break;
                }

                yield return PowerUpIndicatorData.fixedDelta;
            }
        }

        private IEnumerator DisplaySpeechBubble()
        {
            // Half a second passes before the bubble appears after activation.
            yield return new WaitForSeconds(.5f);

            this.Speech.SetKey(this.ActivePowerUp.GetDescriptor().SecondaryKey);
            this.Speech.enabled = true;

            var animators = this.SpeechBubble.GetComponentsInChildren<UITweener>();
            foreach (var each in animators)
            {
                each.PlayForward();
            }
            // The bubble stays up until the parallel DisplayPowerUpIndicator coroutine has drained
            // the meter below half. With a 10 s power-up that is about 5 s in.
            while(true)
            {
                if(this.PowerUpMeter.value < .5f)
                {
                    break;
                }
                yield return PowerUpIndicatorData.fixedDelta;
            }

            // Reversing the same tweeners that were played forward hides the bubble, and the text
            // is then switched off.
            foreach (var each in animators)
            {
                each.PlayReverse();
            }
            this.Speech.enabled = false;
            yield break;
        }

        /// <summary>
        /// Activate/deactivate a powerup and updating its relative data field accordingly
        /// </summary>
        /// <param name="powerUpType">The person powerup type</param>
        /// <param name="active">If activate or deactivate the powerup</param>
        /// <param name="length">The duration of the powerup</param>
        public override void activatePowerUp(PowerUpTypes powerUpType, bool active, float length)
        {
            // Stops both coroutines of any earlier power-up, so the meter and the bubble never run
            // twice at once.
            this.StopAllCoroutines();
            // A bubble cut off mid-display is snapped back to its starting tween state instead of
            // being reversed.
            if (this.Speech.enabled)
            {
                var animators = this.SpeechBubble.GetComponentsInChildren<UITweener>();
                foreach (var each in animators)
                {
                    each.ResetToBeginning();
                }
                this.Speech.enabled = false;
            }

            if (active)
            {
                this.PowerUpMeter.value = 1;
                // The enum value is cast by number, so PowerUpTypes and PowerUpNPCType must keep
                // matching numeric values.
                this.ActivePowerUp = (PowerUpNPCType)powerUpType;

                var activeSpriteData = this.IconActivePowerUpNPC.atlas.GetSprite(this.ActivePowerUp.GetDescriptor().PrimaryKey);
                this.IconActivePowerUpNPC.spriteName = activeSpriteData.name;

                // Duration has to be set before the coroutines start, because
                // DisplayPowerUpIndicator reads it on its first step to compute the drain amount.
                this.PowerUpIndicatorData.duration = length;

                this.StartCoroutine(this.DisplayPowerUpIndicator());
                this.StartCoroutine(this.DisplaySpeechBubble());
            }

            // Plays the icon tween forward on activation and in reverse on deactivation.
            // Deactivation only does this and clears the flag, because the coroutines were already
            // stopped above.
            this.IconActivePowerUpNPC.GetComponent<UITweener>().Play(active);
            IsPowerUpActive = active;
        }

        public override void gameOver()
        {
        }
        #endregion

        public override void showTutorial(bool show, TutorialType tutorialType)
        {
            // The panel follows the show flag. Hiding resets the icon tween so the next tutorial
            // starts from its first frame; the tutorial type is not used on that path.
            this.TutorialPanel.SetActive(show);
            if (!show)
            {
                var animator = this.TutorialIcon.GetComponent<UITweener>();
                if (animator != null)
                {
                    animator.ResetToBeginning();
                }

                return;
            }
            this.TutorialText.SetKey(tutorialType.GetDescriptor().PrimaryKey);

            // GoodLuck is a text-only message: the finger and the icon are hidden and the finger
            // animation is stopped.
            if (tutorialType == TutorialType.GoodLuck)
            {
                this.TutorialFinger.enabled = false;
                this.TutorialFingerAnimator.Stop();
                this.TutorialIcon.gameObject.SetActive(false);
            }
            else
            {
                // Turned back on after a GoodLuck of an earlier run hid them.
                this.TutorialFinger.enabled = true;
                this.TutorialIcon.gameObject.SetActive(true);
                this.TutorialIcon.spriteName = tutorialType.GetDescriptor().SecondaryKey;
                this.TutorialIcon.MakePixelPerfect();

                var animator = this.TutorialIcon.GetComponent<UITweener>();
                if (animator != null)
                {
                    animator.PlayForward();
                }

                // One shared icon is rotated per gesture: Slide 180 degrees, StrafeLeft 90,
                // StrafeRight 270, and 0 for every other type.
                var rotation = Vector3.zero;
                switch (tutorialType)
                {
                    case TutorialType.Slide:
                        rotation.z = 180;
                        break;
                    case TutorialType.StrafeLeft:
                        rotation.z = 90;
                        break;
                    case TutorialType.StrafeRight:
                        rotation.z = 270;
                        break;
                    case TutorialType.LeanLeft:
                    case TutorialType.LeanRight:
                    case TutorialType.Grab:
                    default:
                        rotation.z = 0;
                        break;
                }

                this.TutorialIcon.transform.rotation = Quaternion.Euler(rotation);
                // The finger clip is looked up by the tutorial type's name. QueueMode.PlayNow with
                // PlayMode.StopAll starts it at once and stops any clip already playing.
                this.TutorialFingerAnimator.PlayQueued(tutorialType.Name(), QueueMode.PlayNow, PlayMode.StopAll);
            }
        }

        public override void pauseTutorial(bool pause)
        {
            // Pausing hides the panel and unpausing shows it again, whatever tutorial was showing
            // before.
            this.TutorialPanel.SetActive(!pause);
        }

        #region UI Events
        #region UIPause
        public void HideHUD()
        {
            this.TopLeftAnimator.PlayReverse();
            this.TopRightMenuAnimator.PlayReverse();

            // Tutorials are hidden with the HUD only when the game has them turned on. GoodLuck is
            // passed only to fill the argument, because the hide path returns before using it.
            if (GameManager.instance.showTutorial)
            {
                this.showTutorial(false, TutorialType.GoodLuck);
            }
        }

        public void ShowHUD()
        {
            this.RefreshReviveToken();
            this.RefreshStepMultiplier();

            // Counters are refreshed before the slide-in. The layer-mask call passes false, the
            // opposite of the true that TriggerAction passes before it sends a transition.
            UICameraMask.ToggleUILayerMask(false);
            this.TopLeftAnimator.PlayForward();
            this.TopRightMenuAnimator.PlayForward();
        }

        public void OnTweenFinished()
        {

        }
        #endregion

        public void TriggerAction(GameTransitionEvent transition)
        {
            // None is ignored, so neither the layer mask nor the state machine is touched for it.
            if (transition != GameTransitionEvent.None)
            {
                UICameraMask.ToggleUILayerMask(true);
                GameMessageHelper.SendFSMTransitionEvent(transition);
            }
        }
        #endregion
    }
}
