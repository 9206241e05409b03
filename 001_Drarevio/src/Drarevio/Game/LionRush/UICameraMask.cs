/*
 * Switches the event mask of the UICamera stored by Awake: true sets it to 0, blocking UI events;
 * false restores layer 11 only.
 */
using UnityEngine;

namespace Drarevio.Game.LionRush
{
	public class UICameraMask : MonoBehaviour
	{
		private static LayerMask UILayer = 1 << 11;
		
		private static UICamera FrontEndCamera{ get; set;}
		
		private void Awake()
		{
			FrontEndCamera = gameObject.GetComponent<UICamera>();
		}

		public static void ToggleUILayerMask( bool off )
		{
			if ( off )
			{ FrontEndCamera.eventReceiverMask = 0; } 
			else 
			{ FrontEndCamera.eventReceiverMask = UILayer; }
		}
		
	}
}
