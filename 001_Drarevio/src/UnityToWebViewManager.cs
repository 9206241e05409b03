using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using LitJson;
using Drarevio.Debug;
using Drarevio.Game.LionRush;
using UnityEngine;

public class UnityToWebViewManager : DrarevioMonoBehaviour 
{
	private static UnityToWebViewManager _instance;
	private UniWebView _webView;
	private bool _isSetup;
	public static Action<float> OnInsetCalculated;
	public static Action<bool> OnWebViewChangedVisibility;
	readonly float DEFAULT_HEIGHT_RATIO = 0.125f;    // 120/960
	readonly int DEFAULT_HEIGHT = 120;
	private Action<string, string> _callback;

	public static UnityToWebViewManager Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject();
				_instance = go.AddComponent<UnityToWebViewManager>();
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
			name = "WebView";
			DontDestroyOnLoad(gameObject);
			
			_webView = gameObject.AddComponentIfNotAlreadyAdded<UniWebView>();
			// Stays hidden on load completion because AttemptLogin shows the view itself.
			_webView.autoShowWhenLoadComplete = false;
			_webView.OnReceivedMessage += HandleReceivedMessage;
			_webView.OnLoadBegin += HandleLoadBegin;
			_webView.OnLoadComplete += HandleLoadComplete;
			_webView.OnWebViewShouldClose += HandleWebViewShouldClose;
			_webView.OnEvalJavaScriptFinished += HandleEvalJavaScriptFinished;
			_webView.insets = new UniWebViewEdgeInsets(0, 0, CalculateBottomInsetHeight(), 0);
			_webView.bouncesEnable = true;
			_webView.SetSpinnerLabelText(string.Empty);

			_isSetup = true;
		}
	}
	
	protected override void HandleEnabled()
	{
		UniWebViewInterfaceController.OnUserRequestedClosingBrowser += HandleUserRequestedClosingBrowser;
		base.HandleEnabled();
	}

	protected override void HandleDisabled()
	{
		UniWebViewInterfaceController.OnUserRequestedClosingBrowser -= HandleUserRequestedClosingBrowser;
		base.HandleDisabled();
	}

	private void HandleUserRequestedClosingBrowser()
	{
		if (_webView != null && _instance != null)
		{
			CloseByCancelling();
		}
	}

	private int CalculateBottomInsetHeight()
	{
		float insetHeight = DEFAULT_HEIGHT;
		var frontEndRoot = FrontEndAssistant.FrontEndRoot;
		
		if (frontEndRoot != null)
		{
			// Scales 120 design units to screen pixels, e.g. Screen.height 1920 with manualHeight
			// 1137 gives 202.6, floored to 202; without a registered UIRoot the inset is 120
			// pixels.
			insetHeight = (float)Screen.height * DEFAULT_HEIGHT / frontEndRoot.manualHeight;
		}
		return Mathf.FloorToInt(insetHeight);
	}

	public void AttemptLogin(Action<string, string> callback, string loginUrl, NameValueCollection headers)
	{
		// A call made while another login is pending is ignored, and its callback is never
		// invoked.
		if (_callback != null) { return; }
		_callback = callback;
		_webView.url = loginUrl;
		_webView.Show();

		if (headers == null)
		{
			_webView.Load();
		}
		else
		{
			// Missing header names yield null from NameValueCollection and are passed on as null.
			_webView.Load(headers["Authentication"], headers["X-Origin"], headers["Authorization"]);
		}

		NotifyChangedVisibility(true);
	}

	#region WebView Handlers

	private void HandleLoadBegin(UniWebView view, string loadingUrl)
	{
		Debug.Log("HandleLoadBegin() " + loadingUrl);
	}

	private void HandleLoadComplete(UniWebView view, bool success, string errorMessage)
	{
		Debug.Log("HandleLoadComplete()");
		if (success)
		{
			Debug.Log("about to inject the javascript functions.");
			_webView.AddJavaScript(@"var NotifyLogin = function(playerId) { window.location = 'uniwebview://login_ok?playerId='+encodeURIComponent(playerId); };");
			_webView.AddJavaScript(@"var NotifyRegister = function(playerId) { window.location = 'uniwebview://register_ok?playerId='+encodeURIComponent(playerId); };");
			_webView.AddJavaScript(@"var NotifyCancel = function() { window.location = 'uniwebview://login_cancel'; };");
			_webView.AddJavaScript(@"var e=document.getElementById('mobileLogin_btnCancel'); if (e!=null) { e.onclick = function(){ NotifyCancel(); } }");
			_webView.AddJavaScript(@"var e2=document.getElementById('Registration1_Registration1_btnCancel'); if (e2!=null) { e2.onclick = function(){ NotifyCancel(); } }");
			// If the page already defines a logged-in or registered user, these report it right
			// after load.
			_webView.AddJavaScript(@"if (login_user != null) { NotifyLogin(login_user); }");
			_webView.AddJavaScript(@"if (register_user != null) { NotifyRegister(register_user); }");
		}
		else
		{
			Debug.Log("Something wrong in webview loading: " + errorMessage);
			// Errors whose message contains 999 leave the view open; any other failure closes it
			// with a null player id and the error as status.
			var isSafeToIgnore = errorMessage.Contains("999");
			Debug.Log("IsSafeToIgnore: " + isSafeToIgnore);
			if (!isSafeToIgnore)
				Close(null, errorMessage);
		}
	}

	private void HandleReceivedMessage(UniWebView view, UniWebViewMessage message)
	{
		Debug.Log("HandleReceivedMessage() ");
		Debug.Log("message: " + JsonMapper.ToJson(message));
		string path = message.path;

		if (path.Equals("login_cancel"))
		{
			CloseByCancelling();
		}
		else if (path.Equals("login_ok") || path.Equals("register_ok"))
		{
			const string PLAYER_ID = "playerId";
			Dictionary<string, string> args = message.args;
			// A success message without a playerId argument reports an empty id, the same result
			// as a cancel.
			string playerId = string.Empty;

			if (args.ContainsKey(PLAYER_ID))
			{
				playerId = args[PLAYER_ID];
			}

			Debug.Log("playerId received is: " + playerId);
			Close(playerId);
		}
	}

	private void CloseByCancelling() { Close(string.Empty); }

	
	private bool HandleWebViewShouldClose(UniWebView view)
	{
		CloseByCancelling();
        // Returning false keeps UniWebView from closing the view itself; teardown runs through
        // Close instead.
        return false;
	}

	private void HandleEvalJavaScriptFinished(UniWebView view, string result)
	{
		Debug.Log(string.Format("HandleEvalJavaScriptFinished() <{0}>", result));
	}
	
	#endregion WebView Handlers

	private void Close(string playerId, string status = null)
	{
		Debug.Log(string.Format("Close() playerId: <{0}> status: <{1}>", playerId ?? "null", status ?? "null"));
		// Teardown runs as a coroutine so the stop and the cache clearing happen on separate
		// frames.
		StartCoroutine( PerformClose( playerId, status) );
	}
	
	private IEnumerator PerformClose(string playerId, string status)
	{
		if (_webView != null)
		{
		// The operation above normally intervenes the internal message-passing process. We can starts
		// to fiddle with the webview Native MonoBehaviour before the later one catches up and send us
		// some uniwebview:// message...
			
			_webView.Stop();
			yield return null;
			_webView.CleanCache();
			yield return null;
			// Destroy takes effect at the end of the frame, so this coroutine still reaches the
			// notifications below.
			Destroy(_instance.gameObject);
			_instance = null;
			
			NotifyChangedVisibility(false);
		}
		// Runs even when no web view exists, so the callback still gets the result.
		NotifyComplete(playerId, status);
		yield break;
	}

	private void NotifyChangedVisibility(bool visible)
	{
		if (OnWebViewChangedVisibility != null)
			OnWebViewChangedVisibility(visible);
	}
	
	private void NotifyComplete(string playerId, string status = null)
	{
		// The callback fires at most once per login; later closes find it null.
		if (_callback != null)
		{
			_callback(playerId, status);
			_callback = null;
		}
	}
}
