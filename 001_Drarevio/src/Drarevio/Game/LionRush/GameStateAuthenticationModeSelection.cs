/*
 * Decides at startup whether to sign the player in on their own or show the authentication-mode
 * panel. OnEnter hides the object generator and shows the logo. OnUpdate decides from two things:
 * the transition that led here and a stored player id. It may also check the cached country
 * against the connection's resolved country, and it either fires AttemptLogin or shows the panel.
 * OnLeave hides the panel and, when the player chose guest play, shows the guest notice.
 */
namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using Drarevio.Library.Event;
    using Drarevio.Library.Pattern;
    using System;
    using System.Collections;
    using UnityEngine;
    using Debug = Drarevio.Debug.DrarevioDebug;

    public class GameStateAuthenticationModeSelection : GameStateBehaviourBase
    {
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            InfiniteObjectGenerator.instance.gameObject.SetActive(false);
            // Sets the shared state object's IsOnetimeUpdate flag, as the progress, game-over,
            // daily-spin and init states also do on entry.
            StateAccessor.StateObject.IsOnetimeUpdate = true;

            GameMessenger.SendMessage(GameMessageKey.LogoDisplay.Name(), GameMessageParameterKey.Show.Name());

            yield return null;
        }

        public override IEnumerator OnLeave(string state, float timeStamp)
        {
            UIPresentationDelegate.Hide(GameMessageKey.AuthenticationMode);

            // Reads the transition that is taking the FSM out of this state, so the guest notice
            // appears only on the guest path.
            if (GameRoot.GameFSM.CurrentTransitionID.Equals(GameTransitionEvent.PlayAsGuest.ToString()))
            {
                DropDownMessageController.ShowMessage("menu_signedinguest");
            }

            yield return null;
        }

        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            // Auto sign-in needs two things: the FSM did not arrive here through LoginFailure, and
            // the platform reports a non-empty player id.
            bool autoSignInAvailable = !GameRoot.GameFSM.CurrentTransitionID.Equals(GameTransitionEvent.LoginFailure.Name()) &&
                                      !string.IsNullOrEmpty(MultiPlatformHelper.GetPlayerId());

            if (autoSignInAvailable)
            {
                // The connection is set up before the country comparison so that
                // ResolvedPortalCountry can be read.
                ConnectionController.Instance.Setup();
                var cachedCountryCode = GamePersistent.GetCacheInterface.PlayerProfile.CountryCode;
                // An empty cached country code skips the check and keeps auto sign-in on.
                if (!string.IsNullOrEmpty(cachedCountryCode))
                {
                    if (cachedCountryCode.Equals(ConnectionController.ResolvedPortalCountry.CountryCode))
                    {
                        autoSignInAvailable = true;
                    }
                    else
                    {
                        // A different country drops auto sign-in and wipes the persistent cache,
                        // for example cached "GB" against resolved "US".
                        autoSignInAvailable = false;
                        GamePersistent.GetCacheInterface.CleanAllPersistent();
                    }
                }
            }

            if (autoSignInAvailable)
            {
                GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.AttemptLogin);
            }
            else
            {
                UIPresentationDelegate.Show(GameMessageKey.AuthenticationMode);
            }

            yield return null;
        }
    }
}
