/*
 * Runs login through the page hosting a web build. The lazily created, persistent singleton stores
 * one callback and asks the page's LogIn function to open login. It expects the page to call
 * LoginCallBack with an XML reply, which is mapped to a SignInResponse and reported as a player id
 * or an error message.
 */
using System;
using System.Xml.Serialization;
using LionRush.PortalAPI;
using Drarevio.Debug;
using UnityEngine;

public class UnityToJavascriptManager : DrarevioMonoBehaviour 
{
	private static UnityToJavascriptManager _instance;
	private PortalMapper _mapper;
	private bool _isSetup;
	private Action<string, string> _callback;

	public static UnityToJavascriptManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject();
				_instance = go.AddComponent<UnityToJavascriptManager>();
				_instance.Setup();
			}
			return _instance;
		}
	}

	private void Setup()
	{
		if (!_isSetup)
		{
			transform.parent = null;
			name = "ApplicationManagerGO";
			DontDestroyOnLoad(gameObject);
			
			_mapper = new PortalMapper();

			_isSetup = true;
		}
	}
	
	public void RequestOpenLogin(Action<string, string> callback)
	{
		if (_callback != null) { return; }
		_callback = callback;

		string message = @"LogIn('<xml><WorldID>16</WorldID></xml>')";
		InvokeJavascript(ref message);
    }

	private void InvokeJavascript(ref string code)
	{
		Application.ExternalEval(code);
	}
	
	// Called from Javascript
	public void LoginCallBack(string xml)
	{
		// Replies with no pending request are dropped; an empty reply is logged but keeps the
		// callback pending.
		if (_callback == null) { return; }
		
		if (String.IsNullOrEmpty(xml))
		{
			DrarevioDebug.LogError("xml received is null or empty.");
			return;
		}
		

		SignInResponse res = null;
		string playerId = null;
		string error = null;

		try
		{
			res = _mapper.FromXML(xml, typeof(SignInResponse)) as SignInResponse;
			playerId = res.PlayerID; 
			var json = LitJson.JsonMapper.ToJson(res);
		}
		catch (Exception ex)
		{
			error = ex.Message;
			DrarevioDebug.LogError(ex.Message);
		}

		// Cleared only after it runs, so a new RequestOpenLogin made from inside the callback
		// returns without effect.
		_callback(playerId, error);
		_callback = null;
	}
}
