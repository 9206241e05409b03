/*
 * Shows a sign-in suggestion popup for players who are not signed in. TrySuggestion sends a
 * message, carrying the sender object, built with the assistant's listener on that object.
 * SuggestSignIn then finds the sender's ISignInSuggestionCallback, disposes the listener and asks
 * the user, passing the answer to OnAnswered. An EnableSuggestSignIn message registers the
 * listener with GameMessenger again.
 */
using System;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Event;
using UnityEngine;
using Drarevio.Library.FrontEnd;

namespace Drarevio.Game.LionRush
{
	public class SignInSuggestionAssistant : MonoBehaviour
    {
        public GameMessageListener SignInSuggestionListener { get; private set; }

        public GameMessageListener EnableListener { get; private set; }

        private void Start()
        {
            SignInSuggestionListener = new GameMessageListener(GameMessageKey.SuggestSignIn.Name(), SuggestSignIn);
            EnableListener = new GameMessageListener(GameMessageKey.EnableSuggestSignIn.Name(), RegisterListener);
        }

        private bool RegisterListener( GameMessage msgInstance )
        {
            GameMessenger.RegisterMessageClient( SignInSuggestionListener );
            return true;
        }

        private bool SuggestSignIn(GameMessage msgInstance)
        {
            // The sender must be a GameObject carrying an ISignInSuggestionCallback component, as
            // TrySuggestion sets it up.
            var senderObject = (GameObject) msgInstance.Sender;
            var caller = (ISignInSuggestionCallback) senderObject.GetComponent(typeof(ISignInSuggestionCallback));
            SignInSuggestionListener.Dispose();
            SuggestSignIn(caller.OnAnswered);
            return true;
        }

        public void SuggestSignIn(System.Action<bool> callback = null )
		{
            var state = GameRoot.GameFSM.CurrentStateID.ToEnumValue<GameState>();
    		LocalizableData localData = new LocalizableData();

    		string key;
    		// ScoreSummary asks with score_signin and no parameters; MainMenuDailyspin and any
    		// other state ask with menu_mmog and the MMOG name, or with no parameters if fetching
    		// it throws.
    		switch(state)
    		{
                case GameState.ScoreSummary:
                    key = "score_signin";
                    break;
                case GameState.MainMenuDailyspin:
                default:
                    key = "menu_mmog";
		            try
		            {
		                string mmogName = ConnectionController.GetIntellectualProperty().MMOG;
		                localData.Parameters =new string[]{ mmogName };
		            }
		            catch (System.Exception ex)
		            {
		                Drarevio.Debug.DrarevioDebug.LogError( ex.Message );
		            }
                    break;
                }

    		localData.Key = key;

    		PopupManager.AskUser(localData, callback);
		}
            
		
		public static bool TrySuggestion(GameObject msgSender, GameMessageKey messageKey, string messageContent)
		{
			// Returns false and sends nothing when the user is already signed in; msgSender must
			// have this component.
			bool mightShow = !ConnectionController.Instance.IsUserSignedIn;
			if(mightShow)
			{
				var assistant = msgSender.GetComponent<SignInSuggestionAssistant>();
                IGameMessageListener listener = assistant.SignInSuggestionListener;
				var msgInstance = GameMessageHelper.GetMessage(messageKey, messageContent, listener);
				msgInstance.Sender = msgSender;
				GameMessenger.SendMessage(msgInstance);
			}
			return mightShow;
		}
        
    }
}
