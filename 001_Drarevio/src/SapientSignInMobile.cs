/*
 * When no player id is cached, opens the country's mobile login page in the shared web view with
 * the stored headers; the result returns through HandleLoginCallback.
 */
using LionRush.PortalAPI;
using GameData.LionRush;
using UnityEngine;
using System.Collections.Specialized;

public class SapientSignInMobile : SapientSignIn
{
	private PortalCountry _country;
	protected NameValueCollection headers;

	public SapientSignInMobile(PortalCountry country, NameValueCollection headers)
	{
		_country = country;
		this.headers = headers;
	}

	protected override void PerformSignIn()
	{
		UnityToWebViewManager.Instance.AttemptLogin(HandleLoginCallback, _country.GetMobileLoginUrl(), headers);
	}
}
