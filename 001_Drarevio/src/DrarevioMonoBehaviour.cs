/*
 * Base behaviour that passes Unity's enable and disable messages to overridable handlers, and
 * hooks NGUI button handlers through an NGUIHelper component.
 */
using UnityEngine;

public class DrarevioMonoBehaviour : MonoBehaviour {
	
	public void OnEnable()
	{
		HandleEnabled();
	}
	
	protected virtual void HandleEnabled()
	{
		
	}
	
	public void OnDisable()
	{
		HandleDisabled();
	}
	
	protected virtual void HandleDisabled()
	{
		
	}

	protected void HookUpNGUIButton(GameObject buttonGameObject, UIEventListener.VoidDelegate handler)
	{
		Drarevio.Library.Extensions.NGUI.NGUIHelper nguiHelper = buttonGameObject.GetComponent<Drarevio.Library.Extensions.NGUI.NGUIHelper>();

		// Reuses any existing helper, so repeated hooks add no second component.
		if (nguiHelper == null)
		{
			nguiHelper = buttonGameObject.AddComponent<Drarevio.Library.Extensions.NGUI.NGUIHelper>();
		}

		nguiHelper.Hook(handler);
	}
	
}
