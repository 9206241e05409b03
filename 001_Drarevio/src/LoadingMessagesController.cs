/*
 * Cycles loading messages on a localized label. WaitBeforeShowingNextMessage hides the label,
 * enters PauseInBetweenMessages and waits; PresentNextMessage then enters Presenting, shows a
 * message for PresentingMessageDuration and calls the wait again, which keeps the loop going. The
 * first message is the game rule's default message, shown once; after that the list is stepped
 * through, starting from the index saved in PlayerPrefs in an earlier session. OnLocalizationReady
 * starts the loop when localization finishes initializing.
 */
using System;
using System.Collections;
using GameData.LionRush;
using UnityEngine;
using Drarevio.Debug;
using Drarevio.Library.Data;
using Drarevio.Library.Initializer;
using Drarevio.Library.Localization;
using Drarevio.Library.Pattern;

public class LoadingMessagesController : DrarevioMonoBehaviour
{
	public enum StateType
	{
		Idle = 0,
		Presenting = 1,
		PauseInBetweenMessages = 2,
	}

	#region implementation
	/// <summary>
	/// Holds the current state and whether the last Update changed it; the State setter raises
	/// OnStateChanged only when HasChanged reports a change.
	/// </summary>
	private ValueTracker<LoadingMessagesController.StateType> _state = new ValueTracker<LoadingMessagesController.StateType>();
	/// <summary>
	/// PlayerPrefs key for the index of the last list message shown, so the next session continues
	/// from there.
	/// </summary>
	private const string LAST_MESSAGE_PRESENTED_INDEX_IDENTIFIER = "LastLoadingMessageIndex";
	/// <summary>
	/// Filled once by ResolveMessagesIfNeeded and cleared after its first presentation, so it is
	/// shown only once per instance.
	/// </summary>
	private string _messageDefault;
	private NavigableList<string> _messages;
	#endregion

	public Drarevio.Library.Localization.Localizable MessageLocalizable;
	private int _messagesPresentedCount;

	#region public interface
	/// <summary>
	/// Raised when state changed.
	/// </summary>
	public event System.Action OnStateChanged;

	public float PresentingMessageDuration = 5f;
	public float PauseInbetweenMessagesDuration = 0.5f;

	public int MessagesPresentedSoFar
	{
		get { return _messagesPresentedCount; }
	}

	/// <summary>
	/// Represents the current state.
	/// </summary>
	/// <value>The state.</value>
	public StateType State
	{
		get { return _state.Current; }
		set
		{
			_state.Update(value);

			if ((_state.HasChanged) && (OnStateChanged != null))
			{
				OnStateChanged();
			}
		}
	}
	#endregion // public interface

	#region private
	/// <summary>
	/// Detaches itself so it runs only once. The success flag is not checked, and the passed
	/// initializer is replaced by LocalizationManager's own.
	/// </summary>
	private void OnLocalizationReady(IInitializerTaskComplete initializer, bool success)
	{
		// this method is queued when the Initializer not complete
		// when LocalizationManager executes initializer as complete, execute this delegate
		// to continue with the process
		initializer = LocalizationManager.Instance.Initializer;
		initializer.OnCompleteCallback -= OnLocalizationReady;

		// continue with process
		WaitBeforeShowingNextMessage();
	}

	/// <summary>
	/// The guard stops a second wait from starting while one is pending. Together with
	/// PresentNextMessage's guard, this keeps a single chain of coroutines. A call made while
	/// Presenting is allowed, and that is how each message hands over to the next pause.
	/// </summary>
	public void WaitBeforeShowingNextMessage()
	{
		if (State == LoadingMessagesController.StateType.PauseInBetweenMessages)
		{
			return;
		}

		// initially disable the message (should be enabled by first call to PresentNextMessage)
		MessageLocalizable.Label.enabled = false;

		State = LoadingMessagesController.StateType.PauseInBetweenMessages;
		StartCoroutine(PerformWaitThenShowMessage());
	}

	/// <summary>
	/// Waits PauseInbetweenMessagesDuration, then presents the next message.
	/// </summary>
	private IEnumerator PerformWaitThenShowMessage()
	{
		yield return new WaitForSeconds(PauseInbetweenMessagesDuration);
		PresentNextMessage();
		yield return null;
	}

	private void PresentNextMessage()
	{
		if (State == LoadingMessagesController.StateType.Presenting)
		{
			return;
		}

		State = LoadingMessagesController.StateType.Presenting;
		StartCoroutine(PerformPresentNextMessage());
	}

	private IEnumerator PerformPresentNextMessage()
	{
		ResolveMessagesIfNeeded();

		string messageToPresent = null;

		// The default message goes first and is then cleared; later calls advance the list and
		// save the new index right away.
		if (!string.IsNullOrEmpty(_messageDefault))
		{
			messageToPresent = _messageDefault;
			_messageDefault = null;
		}
		else
		{
			_messages.SelectNext(true);
			PlayerPrefs.SetInt(LoadingMessagesController.LAST_MESSAGE_PRESENTED_INDEX_IDENTIFIER, _messages.Index);
			messageToPresent = _messages.Current;
		}

		string propertyName = string.Empty;
		GameData.LionRush.IntellectualProperty property = ConnectionController.GetIntellectualProperty();
		if (property != null)
		{
			// Only the "loading_message_4" key takes the property's Animation name, and every
			// other key takes its MMOG name; with no property, propertyName stays empty.
			bool usesAnimationSeriesAsProperty = messageToPresent.Equals("loading_message_4");
			propertyName = usesAnimationSeriesAsProperty ? property.Animation : property.MMOG;
		}
		else
		{
			DrarevioDebug.LogError(string.Format("unable to determine property for portal country: <{0}>", ConnectionController.ResolvedCountryId));
		}

		string website = null;
		// Any exception while resolving the website is swallowed and leaves website null, and the
		// message is still shown. For right-to-left languages the website string is reversed.
		try
		{
			string countryCode = MultiPlatformHelper.GetSapientCountryCode();
			GameData.LionRush.PortalCountry country = GameDataManager<GameData.LionRush.PortalCountry>.List.Find(c => ((c.CountryCode != null) && (c.CountryCode.Equals(countryCode))));
			website = GameData.LionRush.PortalCountryExtension.GetPortalEndpoint(country);
			if (LocalizationManager.CurrentLanguage.IsRightToLeft)
			{
				website = LocalizationManager.ReverseString(website);
			}
		}
		catch (Exception)
		{
		}

		MessageLocalizable.Label.enabled = true;
		MessageLocalizable.SetKey(messageToPresent, propertyName, website);

		yield return new WaitForSeconds(PresentingMessageDuration);
		// Counted only after the message has stayed up for its whole duration.
		_messagesPresentedCount++;

		WaitBeforeShowingNextMessage();
	}

	private void ResolveMessagesIfNeeded()
	{
		// Runs once; later calls keep the list already built.
		if (_messages != null)
		{
			return;
		}

		_messages = new NavigableList<string>() { WrapAround = true };
		var gameRules = GameDataManager<LionRushGameRule>.List;
		// Only the first game rule is used. Without one, the list gets the single placeholder
		// "n/a" and there is no default message.
		LionRushGameRule gameRule = ((gameRules.Count > 0) ? gameRules[0] : null);

		if (gameRule == null)
		{
			DrarevioDebug.LogError("no LionRushGameRule object defined.");
			_messages.Add("n/a");
		}
		else
		{
			_messageDefault = gameRule.DefaultLoadingMessage;
			if (string.IsNullOrEmpty(_messageDefault))
			{
				DrarevioDebug.LogError("no default message defined.");
			}
			_messages.AddRange(gameRule.LoadingMessages);

			if (_messages.Count == 0)
			{
				DrarevioDebug.LogError("no loading messages defined.");
			}
		}

		// Restores the saved index, or 0 on first run, after the list is filled.
		_messages.Index = PlayerPrefs.GetInt(LAST_MESSAGE_PRESENTED_INDEX_IDENTIFIER, 0);
	}
	#endregion // private
}
