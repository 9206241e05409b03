/*
 * Pairs an NGUI button object with its click handler.
 */
using UnityEngine;

namespace Drarevio.Library.Extensions.NGUI
{
	public class ButtonHandlerLink
	{
		
		public enum LinkType
		{
			click
		}

		public GameObject ButtonObject;
		public UIEventListener.VoidDelegate Handler;
	}
}
