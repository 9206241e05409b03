using System.Collections;
using Drarevio.Library.Initializer;
using UnityEngine;

public class GameStateLoading : Drarevio.Game.LionRush.GameStateBehaviourBase
{
    #region Inspector State

    #endregion
    //Message related data
    LoadingMessagesController _loadingMessage;//reference to help prevent the next scene from appearing if the messages has not been displayed long enough

    /// <summary>
    /// Two tip messages must have been presented before the loaded scene may be shown.
    /// </summary>
    readonly int MINIMUM_AMOUNT_OF_MESSAGES_TO_SHOW_BEFORE_LOADING_NEXT_SCENE = 2;
    #region Framework
    public override IEnumerator OnEnter(string state, float timeStamp)
    {
        // May be null when this object has no message controller; the readiness check then does
        // not wait for messages.
        _loadingMessage = GetComponent<LoadingMessagesController>();

        //if this script is attached to something that has not message related functionality
        if (_loadingMessage != null)
        {
            _loadingMessage.WaitBeforeShowingNextMessage();
        }

        // Asks the state machine to run OnUpdate once instead of every frame, so the scene load is
        // started a single time.
        StateAccessor.StateObject.IsOnetimeUpdate = true;
        yield return null;
    }

    public override IEnumerator OnLeave(string state, float timeStamp)
    {
        yield return null;
    }

    public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
    {
        //wait until the web provider is ready
        while (!WWWProvider.IsReady)
        {
            yield return null;
        }

        //Load the next scene
        SceneLoader.SceneSourceType source = SceneLoader.SceneSourceType.BuiltIn;

        // The last callback gates when the loaded scene appears.
        SceneLoader.Load("Game",
            source,
            HandleSceneLoaded,
            CheckIfEnoughMessagesHaveBeenLoaded);

        yield return null;
    }

    void HandleSceneLoaded(string error)
    {
        // A null or empty error means the load succeeded, so only a real error reaches the player.
        if (!string.IsNullOrEmpty(error))
        {
            Drarevio.Library.FrontEnd.PopupManager.TellUser(error, null);
        }
    }

    bool CheckIfEnoughMessagesHaveBeenLoaded()
    {
        return _loadingMessage == null || _loadingMessage.MessagesPresentedSoFar >= MINIMUM_AMOUNT_OF_MESSAGES_TO_SHOW_BEFORE_LOADING_NEXT_SCENE;
    }
    #endregion

    #region Library
    #endregion

    #region Helper Method
    #endregion
}
