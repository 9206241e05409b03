/*
 * Tests the world-progress sync that runs when the sign-in state logs in, against a local
 * PortalServer. ConnectionController reaches it through the environment setting made in the
 * constructor and cleared in Dispose. SignIn rebuilds the engine with a GameRoot whose first state
 * is AuthenticationLogin. It then steps frames until that state hands over and returns the state
 * reached, which depends on whether the portal knew the player.
 */
using System;
using Drarevio.Game.LionRush;
using Portal;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The sign-in state's world-progress sync against the portal stand-in.</summary>
    [Collection("Engine")]
    public class SyncTests : EngineTest
    {
        private readonly PortalServer server = new PortalServer();
        private readonly string endpoint = "http://127.0.0.1:" + PortalTests.FreePort();

        public SyncTests()
        {
            server.Start(new Uri(endpoint).Port);
            Environment.SetEnvironmentVariable(ConnectionController.PortalEndpointSetting, endpoint);
            GameDataFixture.PrepareGame();
        }

        public override void Dispose()
        {
            server.Stop();
            Environment.SetEnvironmentVariable(ConnectionController.PortalEndpointSetting, null);
            base.Dispose();
        }

        /// <summary>A GameRoot whose first state signs in, leaving to CharacterSelectionIntro or AuthenticationModeSelection.</summary>
        private GameState SignIn(string playerId)
        {
            Engine.Reset();
            GamePersistent.GetCacheInterface.PlayerProfile.PlayerID = playerId;
            // The earlier FSM is kept so the wait can tell when the new root has put its own in
            // place.
            var earlier = GameRoot.GameFSM;
            Engine.Build(() =>
            {
                var root = new GameObject("GameRoot").AddComponent<GameRoot>();
                // The two transitions leave the login state on success or failure. The targets are
                // bare states that only give SignIn an ID to read.
                root.InitialState = State<GameStateAuthenticationLogin>(root, GameState.AuthenticationLogin);
                Transition(root.InitialState, GameTransitionEvent.LoginSuccess, GameState.CharacterSelectionIntro);
                Transition(root.InitialState, GameTransitionEvent.LoginFailure, GameState.AuthenticationModeSelection);
                State<GameStateAuthenticationRegister>(root, GameState.CharacterSelectionIntro);
                State<GameStateAuthenticationRegister>(root, GameState.AuthenticationModeSelection);
            });
            // Steps for up to 60 time units until the new FSM has left the login state.
            Engine.RunUntil(() => GameRoot.GameFSM != earlier && GameRoot.GameFSM.CurrentStateID != GameState.AuthenticationLogin.ToString(), 60f);
            // The current state ID is a name, parsed back into the GameState value.
            return (GameState)Enum.Parse(typeof(GameState), GameRoot.GameFSM.CurrentStateID);
        }

        private static GameStateBehaviourBase State<T>(GameRoot root, GameState id) where T : GameStateBehaviourBase
        {
            var state = new GameObject(id.ToString());
            state.transform.parent = root.transform;
            var behaviour = state.AddComponent<T>();
            behaviour.GameStateID = id;
            return behaviour;
        }

        private static void Transition(GameStateBehaviourBase state, GameTransitionEvent transitionEvent, GameState next)
        {
            var record = state.gameObject.AddComponent<FiniteStateTransitionObject>();
            record.TransitionEventID = transitionEvent;
            record.NextStateID = next;
        }

        [Fact]
        public void AFirstSignInSeedsThePortalAndALaterOneOnAnotherDeviceGetsItBack()
        {
            string playerId = PortalTests.SignInThroughLoginPage(endpoint);
            var cache = GamePersistent.GetCacheInterface;
            cache.PlayerProfile.Score = 900;
            cache.Stats.TotalSteps = 300;
            cache.Stats.TotalCoins = 42;
            cache.CurrentStats.UpdateStats("RunStep", 100); // the first quest, 500 steps, under way
            QuestTracker.Instance.UpdateProgress();
            QuestTracker.Instance.CacheQuestAchievement();

            Assert.Equal(GameState.CharacterSelectionIntro, SignIn(playerId));
            // At the first sign-in the portal had nothing, so the profile's treasure came from the
            // 42 coins in the local stats.
            Assert.Equal(42, cache.PlayerProfile.TreasurePoint);
            Engine.Run(1f);

            // An empty new folder plays a second device: the reload starts from blank local data.
            PlayerPrefs.Folder = System.IO.Directory.CreateTempSubdirectory("device").FullName;
            cache.InitializeLocalPersistent();
            // There a guest completes that quest, then signs in.
            QuestTracker.Instance.Achievement = null;
            QuestTracker.Instance.Initialize();
            cache.CurrentStats.UpdateStats("RunStep", 500);
            QuestTracker.Instance.UpdateProgress();
            Assert.Equal(GameState.CharacterSelectionIntro, SignIn(playerId));
            // After signing in on the second device, the locally completed quest is kept, and
            // score, steps and treasure come back from the portal.
            Assert.True(QuestTracker.Instance.Achievement.AchievementList[0]);
            Assert.True(ConnectionController.Instance.IsUserSignedIn);
            Assert.Equal(900, cache.PlayerProfile.Score);
            Assert.Equal(300, cache.Stats.TotalSteps);
            Assert.Equal(42, cache.PlayerProfile.TreasurePoint);
        }

        [Fact]
        public void AnUploadWhileThePortalIsGoneOrAnswersAnErrorAnswersFalseOnceAndKeepsItsDeltaForTheNextTry()
        {
            Assert.Equal(GameState.CharacterSelectionIntro, SignIn(PortalTests.SignInThroughLoginPage(endpoint)));
            Engine.Run(1f);
            server.Stop();
            // The score summary shows its menu, and the wheel takes the next tap, on this answer.
            var answers = new System.Collections.Generic.List<bool>();
            // The call returns true, while the callback has already answered false exactly once
            // because the server is down.
            Assert.True(GamePersistent.GetServerCacheInterface.TrySetWorldProgress(7, answers.Add));
            Assert.Equal(new[] { false }, answers);

            // A portal that does not know the player answers with an error.
            var stranger = new PortalServer();
            stranger.Start(new Uri(endpoint).Port);
            // A new server does not know the player and answers with an error, which gives the
            // second false.
            GamePersistent.GetServerCacheInterface.TrySetWorldProgress(5, answers.Add);
            Engine.RunUntil(() => answers.Count == 2, 30f);
            stranger.Stop();

            server.Start(new Uri(endpoint).Port);
            GamePersistent.GetServerCacheInterface.TrySetWorldProgress(0, answers.Add);
            Engine.RunUntil(() => answers.Count == 3, 30f);
            // Only after the original server is back does an upload succeed.
            Assert.Equal(new[] { false, false, true }, answers);
            int? treasure = null;
            ConnectionController.Instance.RequestWorldProgress((progress, error) => treasure = progress.TreasurePoints);
            Engine.RunUntil(() => treasure != null, 30f);
            // 12 is 7 + 5 + 0, so the deltas of both failed uploads were kept and sent with the
            // next one.
            Assert.Equal(12, treasure);
        }

        [Fact]
        public void SignInOfAPlayerThePortalDoesNotKnowFails()
        {
            // The portal does not know this id, so login takes the failure transition.
            Assert.Equal(GameState.AuthenticationModeSelection, SignIn("nobody"));
            Assert.False(ConnectionController.Instance.IsUserSignedIn);
        }
    }
}
