/*
 * Reports screens, player events and logged exceptions to analytics trackers chosen for the
 * player's country. The first screen, event or debug-window call looks up the device's country
 * code and scans the PortalCountryAnalyticsAccount records for that code. It then starts the
 * shared DrarevioAnalytics instance with the build version of the scene's GameRoot and adds one
 * tracker per matching account. Later calls turn enum values into their description text and
 * forward it to that instance, which queues each request for the end of the frame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using GameData.LionRush;

using ComponentModel = System.ComponentModel;

public class AnalyticsManager
{
    /// <summary>
    /// Accounts matched to GivenCountry; null until CreateReportersBasedOnCountry runs, and
    /// replaced with a new list on each run.
    /// </summary>
    public static List<AnalyticsAccount> TrackingAccounts;
    public static string GivenCountry;

    /// <summary>
    /// Guards the one-time lookup in InitializeIfNeeded; nothing here ever sets it back to false.
    /// </summary>
    private static bool _initialized = false;

	#region Enum types
	/// <summary>
	/// For this enum and AnalyticsScreenType, the tracking methods send the string
	/// GetDescriptionOrNull returns for a value rather than the enum name, and send nothing when it
	/// returns null.
	/// </summary>
	public enum AnalyticsEventType
	{
		[ComponentModel.Description("Signed in")]
		SignedIn,
		[ComponentModel.Description("Registered")]
		Registered,
		[ComponentModel.Description("Signed Out")]
		SignedOut,
		[ComponentModel.Description("Played as Guest")]
		PlayedAsGuest,
        [ComponentModel.Description("Spun Wheel")]
        SpunWheel,
        [ComponentModel.Description("Submitted Score")]
        SubmittedScore,
		[ComponentModel.Description("Completed Quest")]
		CompletedQuest
	}

	public enum AnalyticsScreenType
	{
		// UI
		[ComponentModel.Description("UI: Settings")]
		Settings,
		[ComponentModel.Description("UI: Progress Quest")]
		ProgressQuest,
		[ComponentModel.Description("UI: Progress Stats")]
		ProgressStats,
		[ComponentModel.Description("UI: Spin")]
		Spin,
		[ComponentModel.Description("UI: Score")]
		Score,
		// Run
		[ComponentModel.Description("Run: Tutorial")]
		Tutorial,
		[ComponentModel.Description("Run: Magic Forest")]
		MagicForest,
		[ComponentModel.Description("Run: Snakella's Cave")]
		SnakellasCave,
		[ComponentModel.Description("Run: Troll Mines")]
		TrollMines,
        [ComponentModel.Description("Run: Sun Temple")]
        SunTemple
	}
	#endregion

	#region General Methods
	private static void InitializeIfNeeded()
    {
        if (_initialized)
        {
            return;
        }

        // Set before the setup runs, so if the country lookup or setup throws, later calls do not
        // retry it.
        _initialized = true;

        string countryCode = MultiPlatformHelper.GetSapientCountryCode();

        CreateReportersBasedOnCountry(countryCode);
    }

    /// <summary>
    /// Can also be called directly with a chosen code; each call rebuilds TrackingAccounts and
    /// re-initialises the analytics instance, but trackers added by an earlier call stay, because
    /// nothing here removes them and AddAccount skips ids it already holds.
    /// </summary>
    public static void CreateReportersBasedOnCountry(string countryCode)
    {
        GivenCountry = countryCode;
        TrackingAccounts = new List<AnalyticsAccount>();

        List<PortalCountryAnalyticsAccount> portalCountryAnalyticsAccounts = Drarevio.Library.Data.GameDataManager<PortalCountryAnalyticsAccount>.List;

        if (portalCountryAnalyticsAccounts != null)
        {
            foreach (var portalCountryAnalyticsAccount in portalCountryAnalyticsAccounts)
            {
                var country = portalCountryAnalyticsAccount.Country.As<PortalCountry>();
                var accounts = portalCountryAnalyticsAccount.Accounts;

                // The match is exact, case-sensitive string equality, so "DE" does not match "de";
                // every matching record adds its accounts, so two records for one country both
                // contribute.
                if (country != null && countryCode == country.CountryCode && accounts != null)
                {
                    foreach (var item in accounts)
                    {
                        var account = item.As<AnalyticsAccount>();
                        // An item that does not resolve to an account is skipped.
                        if (account != null) TrackingAccounts.Add(account);
                    }
                }
            }
        }

        // Stays "n/a" when no active GameRoot is found in the loaded scenes.
        string buildVersion = "n/a";
        var gameRoot = UnityEngine.Object.FindObjectOfType(typeof(Drarevio.Game.LionRush.GameRoot)) as Drarevio.Game.LionRush.GameRoot;
        if (gameRoot != null)
        {
            buildVersion = gameRoot.BuildVersion;
        }

        // Trackers read the name and version only when their creation runs at the end of the
        // frame, so values set here apply to every AddAccount made in this frame.
        DrarevioAnalytics.Instance.Initialise("MaxDash", buildVersion);

        foreach (var account in TrackingAccounts)
        {
            // AddAccount ignores null or empty tracking ids and ids it already holds.
            DrarevioAnalytics.Instance.AddAccount(account.TrackingId);
        }
    }

    public static void TrackDebugWindow()
    {
        InitializeIfNeeded();

        // Both requests are queued for the end of this frame, screen first.
        DrarevioAnalytics.Instance.SendScreen("DebugWindow");
        DrarevioAnalytics.Instance.Dispatch();
    }

	public static void TrackScreen(AnalyticsScreenType screenType)
	{
		string description = screenType.GetDescriptionOrNull();
		// A screen value with no description is dropped before setup, so it never triggers the
		// country lookup.
		if (description == null)
		{
			return;
		}

		InitializeIfNeeded();

		DrarevioAnalytics.Instance.SendScreen(description);
	}
	#endregion

	#region Game-specific Methods
	public static void TrackPlayerEvent(AnalyticsEventType eventType, string optionalLabel = "", long optionalValue = 0)
	{
		string description = eventType.GetDescriptionOrNull();
		if (description == null)
		{
			return;
		}

		InitializeIfNeeded();

		DrarevioAnalytics.Instance.SendEvent("Player", description, optionalLabel, optionalValue);
	}

	public static void TrackQuestCompleted(long questId)
	{
		// An id that resolves to no quest is not reported; otherwise the quest's formatted text
		// becomes the event label and the value is 0.
		var quest = questId.As<LionRushQuest>();
		if (quest != null)
		{
			TrackPlayerEvent(AnalyticsEventType.CompletedQuest, quest.AsFormattedForAnalytics(), 0);
		}
	}

    public static void TrackSpunWheel(string prizeLocalizationId)
    {
        // The prize text is always taken in English, with trailing whitespace trimmed, so the same
        // prize gives the same label whatever the player's language.
        var locResult = Drarevio.Library.Localization.LocalizationManager.AttemptLocalizationInLanguage(LanguageType.English, prizeLocalizationId, string.Empty);
        string prizeName = locResult.Text.TrimEnd();
        TrackPlayerEvent(AnalyticsEventType.SpunWheel, prizeName, 0);
    }
    #endregion

    #region Exception-specific Methods
    /// <summary>
    /// Unlike the screen and event methods, this does not call InitializeIfNeeded, so it reaches
    /// only trackers that an earlier call created; each report is followed by a dispatch request.
    /// </summary>
    public static void TrackException(string condition, string stackTrace, bool fatal)
    {
        DrarevioAnalytics.Instance.SendException(AnalyticsManager.GetDescription(condition, stackTrace), fatal);
        DrarevioAnalytics.Instance.Dispatch();
    }

    /// <summary>
    /// The signature matches Unity's log callback; Exception logs are sent as non-fatal, Assert
    /// logs as fatal, and errors, warnings and plain logs are not sent.
    /// </summary>
    public static void TrackLog(string condition, string stackTrace, LogType type)
    {
        switch (type)
        {
            case LogType.Exception:
                AnalyticsManager.TrackException(condition, stackTrace, false);
                break;
                
            case LogType.Assert:
                AnalyticsManager.TrackException(condition, stackTrace, true);
                break;
                
            default:
                break;
        }
    }

    /// <summary>
    /// Joins the two parts with " =&gt; " and puts "???" for a null or empty part, e.g. condition
    /// "Boom" with an empty trace gives "Boom =&gt; ???".
    /// </summary>
    private static string GetDescription(string condition, string stackTrace)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(string.IsNullOrEmpty(condition) ? "???" : condition);
        sb.Append(" => ");
        sb.Append(string.IsNullOrEmpty(stackTrace) ? "???" : stackTrace);
        return sb.ToString();
    }
    #endregion
}
