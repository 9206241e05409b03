/*
 * Puts a native Android analytics tracker library behind one persistent Unity component. Every
 * public request except GetClientId starts a coroutine that waits for the end of the current frame
 * and then calls a static method of the same Java wrapper class. So requests made within one frame
 * are all handed over at that frame's end. A tracker id is recorded in _trackingList only once its
 * creation call has run, and AddAccount, RemoveAccount and GetClientId consult that list.
 * Initialise only stores settings that tracker creation reads later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DrarevioAnalytics
/// 
/// Utility class to report to Google Analytics from Android
/// </summary>

public class DrarevioAnalytics : MonoBehaviour
{
	/// <summary>
	/// Name of the GameObject that Instance creates to host the component.
	/// </summary>
	private const string INSTANCE_OBJECT_NAME = "Analytics";
	
	private static DrarevioAnalytics _instance = null;
	
	private bool _debug = false;

	/// <summary>
	/// Ids whose createTracker call has already run; creations still waiting for the end of the
	/// frame are not in it yet.
	/// </summary>
	private IList<string> _trackingList = new List<string>();

	private string _appName = string.Empty;
	private string _appVersion = string.Empty;
	/// <summary>
	/// Defaults to true; like the other stored settings, it is passed only to createTracker.
	/// </summary>
	private bool _forceSSL = true;

	#region Properties
	/// <summary>
	/// The first access creates a GameObject with this component and marks it to survive scene
	/// loads; Unity's null check is also true for a destroyed object, so a new host is built if the
	/// old one was destroyed.
	/// </summary>
	public static DrarevioAnalytics Instance
	{
		// http://msdn.microsoft.com/en-us/library/dscyy5s0.aspx
		get
		{
			if (_instance == null)
			{
				// http://docs.unity3d.com/ScriptReference/GameObject.html
				GameObject baseObject = new GameObject(INSTANCE_OBJECT_NAME);
				_instance = baseObject.AddComponent<DrarevioAnalytics>();
				GameObject.DontDestroyOnLoad(baseObject);
			}

			return _instance;
		}
	}

	/// <summary>
	/// Returns the live list itself, so a caller sees later additions and removals.
	/// </summary>
	public IEnumerable<string> TrackingList
	{
		get { return _trackingList; }
	}

	public int TrackingCount
	{
		get { return _trackingList.Count; }
	}
	#endregion


	#region GA wrapper methods - Initialisation
	/// <summary>
	/// A null name or version becomes an empty string. Trackers read these fields when their
	/// creation coroutine runs, so a call made anywhere earlier in the same frame as AddAccount
	/// still applies.
	/// </summary>
	public void Initialise(string appName, string appVersion, bool forceSSL = true, bool debug = false)
	{
		_appName = appName ?? string.Empty;
		_appVersion = appVersion ?? string.Empty;
		_forceSSL = forceSSL;
		_debug = debug;
	}

	public void AddAccount(string trackingId)
	{
		if (string.IsNullOrEmpty(trackingId) || _trackingList.Contains(trackingId))
		{
			// This is an invalid trackingId, or it has already been added
			return;
		}

		StartCoroutine(CreateTrackerAsync(trackingId));
	}

	public void RemoveAccount(string trackingId)
	{
		if (_trackingList.Contains(trackingId))
		{
			StartCoroutine(DeleteTrackerAsync(trackingId));
		}
	}

	/// <summary>
	/// Calls Java at once rather than at the end of the frame, and returns null for an id whose
	/// tracker has not been created.
	/// </summary>
	public string GetClientId(string trackingId)
	{
		if (_trackingList.Contains(trackingId))
		{
			AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
			return wrapper.CallStatic<string>("getClientId", trackingId);
		}

		return null;
	}
	#endregion


	#region GA wrapper methods - Api
	public void SetCustomDimension(int index, string dimension)
	{
		StartCoroutine(SetCustomDimensionAsync(index, dimension));
	}

	public void SetCustomMetric(int index, long metric)
	{
		StartCoroutine(SetCustomMetricAsync(index, metric));
	}

	/// <summary>
	/// Category, action and label pass through as given, without the null-to-empty replacement that
	/// the screen and exception calls apply.
	/// </summary>
	public void SendEvent(string category, string action, string label, long value, bool resetCustomAfterEvent = true)
	{
		StartCoroutine(SendEventAsync(category, action, label, value, resetCustomAfterEvent));
	}

	public void SendScreen(string screen)
	{
		screen = screen ?? string.Empty;

		StartCoroutine(SendScreenAsync(screen));
	}

	public void SetStartSession(bool startSession)
	{
		StartCoroutine(SetStartSessionAsync(startSession));
	}

	public void SendException(string description, bool fatal, bool resetCustomAfterEvent = true)
	{
		description = description ?? string.Empty;

		StartCoroutine(SendExceptionAsync(description, fatal, resetCustomAfterEvent));
	}

	public void SendSocial(string network, string action, string target, bool resetCustomAfterEvent = true)
	{
		StartCoroutine(SendSocialAsync(network, action, target, resetCustomAfterEvent));
	}

	public void SendTiming(string category, long intervalInMilliseconds, string name, string label, bool resetCustomAfterEvent = true)
	{
		StartCoroutine(SendTimingAsync(category, intervalInMilliseconds, name, label, resetCustomAfterEvent));
	}

	/// <summary>
	/// Only affiliation and the three product strings are turned from null into empty;
	/// transactionId and currencyCode pass through as given.
	/// </summary>
	public void SendTransaction(string transactionId, long orderTotal, string affiliation, long totalTax, long totalShipping, string currencyCode, string productSKU, string productName, long productPrice, int quantity, string productCategory, bool resetCustomAfterEvent = true)
	{
		affiliation = affiliation ?? string.Empty;
		productSKU = productSKU ?? string.Empty;
		productName = productName ?? string.Empty;
		productCategory = productCategory ?? string.Empty;

		StartCoroutine(SendTransactionAsync(transactionId, orderTotal, affiliation, totalTax, totalShipping, currencyCode, productSKU, productName, productPrice, quantity, productCategory, resetCustomAfterEvent));
	}

	public void SetCampaignUrl(string campaignUrl)
	{
		campaignUrl = campaignUrl ?? string.Empty;

		StartCoroutine(SetCampaignUrlAsync(campaignUrl));
	}

	public void SetReferrer(string url)
	{
		url = url ?? string.Empty;

		StartCoroutine(SetReferrerAsync(url));
	}

	public void SetDispatchPeriod(int seconds)
	{
		StartCoroutine(SetDispatchPeriodAsync(seconds));
	}

	/// <summary>
	/// AnalyticsManager calls this after debug-window screens and after exception reports.
	/// </summary>
	public void Dispatch()
	{
		StartCoroutine(DispatchAsync());
	}
	#endregion


	#region Asynchronous GA wrapper methods - Initialisation
	/// <summary>
	/// Reads Unity's currentActivity from UnityPlayer and passes it with the stored settings; the
	/// id joins _trackingList only after createTracker returns, so an exception there leaves it out
	/// of the list.
	/// </summary>
	private IEnumerator CreateTrackerAsync(string trackingId)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass unityPlayer = new AndroidJavaClass(@"com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>(@"currentActivity");
		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("createTracker", currentActivity, trackingId, _appName, _appVersion, _forceSSL, _debug);

		_trackingList.Add(trackingId);
	}

	/// <summary>
	/// The id leaves the list only after deleteTracker has been called.
	/// </summary>
	private IEnumerator DeleteTrackerAsync(string trackingId)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("deleteTracker", trackingId);

		_trackingList.Remove(trackingId);
	}
	#endregion


	#region Asynchronous GA wrapper methods - Api
	/// <summary>
	/// Every method in this region follows one pattern: wait for the end of the frame, load the
	/// Java wrapper class afresh, then call one of its static methods with the arguments unchanged.
	/// </summary>
	private IEnumerator SetCustomDimensionAsync(int index, string dimension)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setCustomDimension", index, dimension);
	}

	private IEnumerator SetCustomMetricAsync(int index, long metric)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setCustomMetric", index, metric);
	}

	/// <summary>
	/// The value goes over as a Java long; resetCustomAfterEvent is forwarded, and its effect is
	/// left to the Java method.
	/// </summary>
	private IEnumerator SendEventAsync(string category, string action, string label, long value, bool resetCustomAfterEvent)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendEvent", category, action, label, value, resetCustomAfterEvent);
	}

	private IEnumerator SendScreenAsync(string screen)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendScreen", screen);
	}

	private IEnumerator SetStartSessionAsync(bool startSession)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setStartSession", startSession);
	}

	private IEnumerator SendExceptionAsync(string description, bool fatal, bool resetCustomAfterEvent)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendException", description, fatal, resetCustomAfterEvent);
	}

	private IEnumerator SendSocialAsync(string network, string action, string target, bool resetCustomAfterEvent)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendSocial", network, action, target, resetCustomAfterEvent);
	}

	private IEnumerator SendTimingAsync(string category, long intervalInMilliseconds, string name, string label, bool resetCustomAfterEvent)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendTiming", category, intervalInMilliseconds, name, label, resetCustomAfterEvent);
	}

	/// <summary>
	/// CallStatic derives the Java signature from the argument types, so order and types, with
	/// quantity an int and the amounts longs, must match the Java sendTransaction method.
	/// </summary>
	private IEnumerator SendTransactionAsync(string transactionId, long orderTotal, string affiliation, long totalTax, long totalShipping, string currencyCode, string productSKU, string productName, long productPrice, int quantity, string productCategory, bool resetCustomAfterEvent)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("sendTransaction", transactionId, orderTotal, affiliation, totalTax, totalShipping, currencyCode, productSKU, productName, productPrice, quantity, productCategory, resetCustomAfterEvent);
	}

	private IEnumerator SetCampaignUrlAsync(string campaignUrl)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setCampaignUrl", campaignUrl);
	}

	private IEnumerator SetReferrerAsync(string url)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setReferrer", url);
	}

	private IEnumerator SetDispatchPeriodAsync(int seconds)
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("setDispatchPeriod", seconds);
	}
	
	private IEnumerator DispatchAsync()
	{
		yield return new WaitForEndOfFrame();

		AndroidJavaClass wrapper = new AndroidJavaClass(@"com.c4m.gawrapper.GAITrackerWrapper");
		wrapper.CallStatic("dispatch");
	}
	#endregion
}
