using System;
using Drarevio.Debug;
using UnityEngine;

/// <summary>
/// Base for platform sign-in flows; holds one pending callback and delivers a single
/// SapientSignInResult to it.
/// </summary>
public abstract class SapientSignIn
{
	private Action<SapientSignInResult> _callback;
	
	protected abstract void PerformSignIn();

	public void AttemptLogin(Action<SapientSignInResult> callback)
	{
		// A second call only logs a warning; the new callback replaces the pending one, which then
		// never fires.
		if (_callback != null)
		{
			DrarevioDebug.LogWarning("Mobile sign-in is in progress. Please wait and do not call AttemptLogin multiple times concurrently."); 
		}
		
		_callback = callback;
		var playerId = MultiPlatformHelper.GetPlayerId();
		
		if (String.IsNullOrEmpty(playerId))
		{
			// The sign-in process in platform is asynchronous, even if the platform callback happens to access to a cached PlayerID
			// , Unity still needs to wait for the process itself to complete. Which is why we attempt to cache the playerID on the platform
			// side, but then successfully pass this information in an asynchronous fashion back to our Unity code.
			PerformSignIn();
		}
		else
		{
			// A cached player id completes the sign-in synchronously without running
			// PerformSignIn.
			HandleLoginCallback(playerId);
		}
	}

	protected void HandleLoginCallback(string playerId, string status = null)
	{
		if (_callback == null)
		{
			DrarevioDebug.LogError("unexpected invoke to callback.");
			return;
		}
		var result = new SapientSignInResult();

		// This implementation relies on the fact that all escaped-characters
		// returned from Unity->Mobile side is any space (converted to "%20"
		// or plus symbols(converted to "%2B") only
		if (playerId == null)
		{
			DrarevioDebug.LogError("playerId received is null.");
			
			if (!String.IsNullOrEmpty(status))
				result.Error = status;
		}

		// Error is set only when playerId is null; the callback is cleared before it runs, so a
		// later invocation only logs an error, and a new attempt made from inside it keeps its own.
		result.PlayerId = ShouldUnEscapePlayerId ? Uri.UnescapeDataString(playerId) : playerId;
		var callback = _callback;
		_callback = null;
		callback(result);
	}
	
	/// <summary>
	/// Subclasses return true when the platform hands back a percent-escaped id.
	/// </summary>
	protected virtual bool ShouldUnEscapePlayerId
	{
		get { return false; }
	}
}

public class SapientSignInResult
{
	public string Error;
	public string PlayerId;
}
