using UnityEngine;
using System.Collections;

namespace Drarevio.Game.LionRush
{
/// <summary>
/// Waits until an object is active, then runs the callback.
/// </summary>
public class UITweenPlayGroupAssistant : MonoBehaviour 
{
	public static WaitForEndOfFrame CoroutinePerFrame = new WaitForEndOfFrame();
	
	public IEnumerator WaitUntilActivated(GameObject targetObject, System.Action callback)
	{
		// Waits at the end of each frame and never times out, so an object that never activates
		// keeps the coroutine running.
		while( true )
		{
			if( targetObject.activeSelf && targetObject.activeInHierarchy )
			{
				break;
			}
			// We have to wait one more cycle to make sure the localization has loaded.
			yield return CoroutinePerFrame;
		}
		
		if( callback != null )
		{
			callback();
		}
		
		yield return null;
	}
}
}
