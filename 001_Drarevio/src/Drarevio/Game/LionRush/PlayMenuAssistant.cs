/*
 * Relabels the play button when menus open. A Show message for PlayMenu sets the run-again text,
 * and Show for Options, Progress or DailySpin sets the normal play text. Each change waits in a
 * coroutine until the label's object is active before setting the key.
 */
using System;
using System.Collections.Generic;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Event;
using Drarevio.Library.Localization;
using UnityEngine;
using System.Collections;

namespace Drarevio.Game.LionRush
{
	public class PlayMenuAssistant : MonoBehaviour
    {
        public Localizable PlayButtonLabel;

		const string LocalizeKeyPlayNormal = "menu_play";
		const string LocalizeKeyPlayAgain = "score_runagain";
		private List<GameMessageListener> messageListeners;
		/// <summary>
		/// Cached once and reused for every wait, so polling allocates no new yield object.
		/// </summary>
		private WaitForFixedUpdate waitUntilActivated = new WaitForFixedUpdate();

		private void Start ()
        {
			if (messageListeners == null)
                messageListeners = new List<GameMessageListener>();

            messageListeners.Add(new GameMessageListener(GameMessageKey.PlayMenu.Name(), OnPlayMenuRunAgain));
            messageListeners.Add(new GameMessageListener(GameMessageKey.Options.Name(), OnPlayMenuNormal));
            messageListeners.Add(new GameMessageListener(GameMessageKey.Progress.Name(), OnPlayMenuNormal));
            messageListeners.Add(new GameMessageListener(GameMessageKey.DailySpin.Name(), OnPlayMenuNormal));
        }

		private void OnDestroy()
		{
            messageListeners.Clear();
		}

        private bool OnPlayMenuRunAgain(GameMessage message)
        {
            // Messages other than Show are accepted but change nothing; the handler returns true
            // either way.
            if ( message.Message.ToEnumValue<GameMessageParameterKey>() == GameMessageParameterKey.Show )
			{
				StartCoroutine( LocalizeButton( LocalizeKeyPlayAgain ) );
			}
			
            return true;
		}		

        private bool OnPlayMenuNormal(GameMessage message)
        {
            if ( message.Message.ToEnumValue<GameMessageParameterKey>() == GameMessageParameterKey.Show )
			{
				StartCoroutine( LocalizeButton( LocalizeKeyPlayNormal ) );
			}
			
            return true;
		}

		/// <summary>
		/// Polls once per fixed-update step; if the label never becomes active, the coroutine keeps
		/// waiting until Unity stops it along with this component's object.
		/// </summary>
		private IEnumerator LocalizeButton(string localizeKey)
		{
			while( true )
			{
				if( PlayButtonLabel.gameObject.activeSelf && PlayButtonLabel.gameObject.activeInHierarchy )
				{
					break;
				}
				// We have to wait one more cycle to make sure the localization has loaded.
				yield return waitUntilActivated;
			}
			
			PlayButtonLabel.SetKey( localizeKey );
		}
		
	}
}
