/*
 * Concrete SapientSignIn whose sign-in step has an empty body.
 */
using LionRush.PortalAPI;

public class SapientSignInWeb : SapientSignIn
{
	public SapientSignInWeb()
	{
	}

	protected override void PerformSignIn()
	{
	}
}
