namespace Drarevio.Game.LionRush
{
    using Drarevio.Game.LionRush.Message;
    using System.Collections;
    using Debug = Drarevio.Debug.DrarevioDebug;

    /// <summary>
    /// Signs in to the portal, then fetches the player's world progress and syncs the local cache
    /// with it. Entered from the sign-in screen it leaves by LoginSuccess, or by LoginFailure when
    /// either step fails; entered from a menu it goes back there by Previous either way.
    /// </summary>
    public class GameStateAuthenticationLogin : GameStateBehaviourBase
    {
        public override IEnumerator OnEnter(string state, float timeStamp)
        {
            // The sign-in is started once, not every frame.
            StateAccessor.StateObject.IsOnetimeUpdate = true;

            yield return null;
        }

        public override IEnumerator OnLeave(string state, float timeStamp)
        {
            yield return null;
        }

        public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
        {
            ConnectionController.Instance.AttemptSignIn(OnSignInComplete);

            yield return null;
        }

        /// <summary>
        /// An empty message means the player is signed in.
        /// </summary>
        private void OnSignInComplete(string message)
        {
            if (!string.IsNullOrEmpty(message))
            {
                Debug.LogWarning("Sign-in failed:", message);
                Leave(false);
                return;
            }

            // The result arrives through the callback; on success the local cache is already
            // synced with the server's progress, and an error has been shown to the player.
            GamePersistent.GetServerCacheInterface.TryGetWorldProgress(OnWorldProgressSynced);
        }

        private void OnWorldProgressSynced(bool success)
        {
            Leave(success);
        }

        /// <summary>
        /// Several menus send AttemptLogin, so the way back is mapped to the state this one was
        /// entered from.
        /// </summary>
        private void Leave(bool success)
        {
            string previous = StateAccessor.StateObject.PreviousStateID;
            if (string.IsNullOrEmpty(previous) || previous == GameState.AuthenticationModeSelection.ToString())
            {
                GameMessageHelper.SendFSMTransitionEvent(success ? GameTransitionEvent.LoginSuccess : GameTransitionEvent.LoginFailure);
                return;
            }

            StateAccessor.StateObject.RemoveTransition(GameTransitionEvent.Previous.ToString());
            StateAccessor.StateObject.AddTransition(GameTransitionEvent.Previous.ToString(), previous);
            GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.Previous);
        }
    }
}
