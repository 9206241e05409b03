using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Drarevio.Debug;

namespace Drarevio.Library.Extensions.NGUI
{
	public sealed class NGUIHelper : MonoBehaviour
	{
		public bool WasEnabled = false;
	
		public static System.Action<GameObject> OnButtonClicked;

		Queue<ButtonHandlerLink> _buttonLinksUnsubscribed  = new Queue<ButtonHandlerLink>();
		Queue<ButtonHandlerLink> _buttonLinksSubscribed    = new Queue<ButtonHandlerLink>();

		/// <summary>
		/// Links to this component's own GameObject and subscribes at once.
		/// </summary>
		public void Hook(UIEventListener.VoidDelegate handler)
		{
			ButtonHandlerLink linkInfo = new ButtonHandlerLink();
			linkInfo.ButtonObject = gameObject;
			linkInfo.Handler = handler;			
			
			_buttonLinksUnsubscribed.Enqueue(linkInfo);
			
			SubscribeLinks();
		}

		/// <summary>
		/// Unity calls this when the component is enabled; links left unsubscribed are subscribed.
		/// </summary>
		void OnEnable()
		{
			WasEnabled = true;
			SubscribeLinks();
		}

		void OnDisable()
		{
			WasEnabled = false;
		}

		void SubscribeLinks()
		{
			while (_buttonLinksUnsubscribed.Count > 0)
			{
				Subscribe(_buttonLinksUnsubscribed.Dequeue());
			}
		}

		void UnsubscribeLinks()
		{
			while (_buttonLinksSubscribed.Count > 0)
			{
				Unsubscribe(_buttonLinksSubscribed.Dequeue());
			}				
		}

		void Subscribe(ButtonHandlerLink link)
		{
			UIEventListener listenerComponent = UIEventListener.Get(link.ButtonObject);
			listenerComponent.onClick += link.Handler;
			// The global click relay is kept once per button, however many links it has.
			listenerComponent.onClick -= HandleClickOnAnyButton;
			listenerComponent.onClick += HandleClickOnAnyButton;
			
			_buttonLinksSubscribed.Enqueue(link);
		}

		void Unsubscribe(ButtonHandlerLink link)
		{
			UIEventListener listenerComponent = UIEventListener.Get(link.ButtonObject);
			listenerComponent.onClick -= link.Handler;
			listenerComponent.onClick -= HandleClickOnAnyButton;

			_buttonLinksUnsubscribed.Enqueue(link);
		}

		/// <summary>
		/// The handlers are taken off the listener, then the queues are cleared.
		/// </summary>
		public void OnDestroy()
		{
			UnsubscribeLinks();
			_buttonLinksSubscribed.Clear();
			_buttonLinksUnsubscribed.Clear();
		}

		private void HandleClickOnAnyButton(GameObject button)
		{
			if (OnButtonClicked != null)
			{
				OnButtonClicked(button);
			}
		}
	}
}
