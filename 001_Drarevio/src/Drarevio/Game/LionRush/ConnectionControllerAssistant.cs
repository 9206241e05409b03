/*
 * Shows an Okay/Cancel popup and turns the answer into one of two stored callbacks. Okay starts a
 * sign-in through ConnectionController and runs the accept callback only when sign-in reports no
 * message. Cancel runs the cancel callback at once.
 */
using System;

namespace Drarevio.Game.LionRush
{
public class ConnectionControllerAssistant
{

	public ConnectionControllerAssistant()
	{
	}

	public ConnectionControllerAssistant(Action acceptCallback, Action cancelCallback) : this()
	{
		AcceptDelegate = acceptCallback;
		CancelDelegate = cancelCallback;
	}
	
	public Action AcceptDelegate { get; private set; }
	public Action CancelDelegate { get; private set; }

	private void OnAcceptLogin()
	{
		ConnectionController.Instance.AttemptSignIn(OnLoginComplete);
	}

	private void OnLoginComplete(string message)
	{
		// A null or empty message means success; any other message leaves AcceptDelegate set and
		// runs nothing.
		if (string.IsNullOrEmpty(message))
		{
			if (AcceptDelegate != null)
				AcceptDelegate();
			AcceptDelegate = null;
		}
	}

	private void OnCancelled()
	{
		if (CancelDelegate != null)
			CancelDelegate();
		CancelDelegate = null;
	}


	public void AttemptUploadCache(Action acceptDelegate, Action cancelDelegate)
	{
		AcceptDelegate = acceptDelegate;
		CancelDelegate = cancelDelegate;

		var okayOption = new Library.FrontEnd.PopupOption("Okay", OnAcceptLogin, Library.FrontEnd.PopupOption.Type.yes);
		var cancelOption = new Library.FrontEnd.PopupOption("Cancel", OnCancelled, Library.FrontEnd.PopupOption.Type.no);

		var localData = new Library.FrontEnd.LocalizableData { Key = "menu_mmog" };
		try
		{
			// If fetching the name throws, the popup still shows, just without parameters.
			localData.Parameters = new string[] { ConnectionController.GetIntellectualProperty().MMOG };
		}
		catch (Exception)
		{
		}

		Library.FrontEnd.PopupManager.Show(localData, new Library.FrontEnd.PopupOption[]{okayOption, cancelOption});
	}
}
}
