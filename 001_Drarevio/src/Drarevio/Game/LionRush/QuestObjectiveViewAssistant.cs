/*
 * Freezes a scroll view while a UI backdrop is shown: a UIBackDrop Show message disables the
 * UIScrollView and Hide enables it again. Without a scroll view, assigned or on this object, no
 * listener is created, and OnDestroy skips disposal to match.
 */
using System;
using Drarevio.Library.Event;
using UnityEngine;
using Drarevio.Library.FrontEnd;
using Drarevio.Game.LionRush.Message;

namespace Drarevio.Game.LionRush
{
	public class QuestObjectiveViewAssistant : MonoBehaviour
    {
		private GameMessageListener backDropListener;
		
		public UIScrollView ScrollView;

		private void Awake ()
		{
			if (ScrollView == null)
			{
				ScrollView = gameObject.GetComponent<UIScrollView>();
			}
			
			if ( ScrollView != null )
			{
				backDropListener = new GameMessageListener( GameMessageKey.UIBackDrop.Name(), OnShowBackDrop);
			}
		}
        
		private void OnDestroy()
		{
			if ( ScrollView != null  )
			{
				backDropListener.Dispose();
				backDropListener = null;
			}
		}
		
		private bool OnShowBackDrop( GameMessage message )
		{
			bool exist = System.Enum.IsDefined(
			    typeof (GameMessageParameterKey),
			    message.Message);
			
			GameMessageParameterKey key = (GameMessageParameterKey)System.Enum.Parse(typeof(GameMessageParameterKey),message.Message);
			
			switch( key )
			{
				case GameMessageParameterKey.Show:
					ScrollView.enabled = false;
					break;
				
				case GameMessageParameterKey.Hide:
					ScrollView.enabled = true;
					break;
			}
			
			// Reports whether the text names a GameMessageParameterKey; defined values other than
			// Show and Hide leave the scroll view as is.
			return exist;
		}
        
    }
}
