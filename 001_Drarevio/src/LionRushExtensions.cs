/*
 * Extension methods that turn portal and quest game data into strings. They build a mobile login
 * URL from a country's MobileLogin base and the world id, and format a quest's padded id plus
 * English name for analytics. They also build a multi-line English export of a quest that starts
 * with that analytics line, adds a description, count, reward and badge, and formats each
 * objective on its own line.
 */
using System;
using System.Collections.Generic;
using System.Text;

using GameData.LionRush;
using Drarevio.Library.Localization;

public static class LionRushExtensions
{
    /// <summary>
    /// Build logic for mobile login URL.
    /// Just in case, returns null if <see cref="PortalCountry.MobileLogin"/> is invalid.
    /// </summary>
    /// <param name="country"></param>
    /// <returns><see cref="PortalCountry.MobileLogin"/>/secure/m-login.aspx?gameid={<see cref="MultiPlatformHelper.GetWorldId"/>}</returns>
    public static string GetMobileLoginUrl(this PortalCountry country)
    {
        // A null country or an empty MobileLogin gives null. Otherwise the base is used as is, so
        // a trailing slash on it produces a double slash before "secure".
        if (country != null && string.IsNullOrEmpty(country.MobileLogin) == false)
            return string.Format("{0}/secure/m-login.aspx?gameid={1}", country.MobileLogin, MultiPlatformHelper.GetWorldId());

        return null;
    }

    /// <summary>
    /// Returns the quest's id and name string formatted for consumption in analytics traces
    /// e.g. "012032 - Mid Shot Construction 3"
    /// </summary>
    public static string AsFormattedForAnalytics(this LionRushQuest quest)
    {
        if (quest == null)
            return null;

        // add missing 0's to quest id
        string questId = quest.Id.ToString("000000");

        // localize quest name and remove trailing empty space
        LocalizationResult localizedResult = LocalizationManager.AttemptLocalizationInLanguage(LanguageType.English, quest.Name, new string[] { string.Empty });
        string questName = localizedResult.Text.TrimEnd();

        return string.Format("{0} - {1}", questId, questName);
    }

    /// <summary>
    /// One builder is shared by every quest export call. Each call clears it first and returns a
    /// new string from ToString, so earlier results are not changed.
    /// </summary>
    static StringBuilder _export = null;

    public static string AsFormattedForExport(this LionRushQuest quest)
    {
        if (quest == null)
            return null;

        if (_export == null)
            _export = new StringBuilder();

        _export.Clear();
        _export.AppendLine(quest.AsFormattedForAnalytics());

        // Only the first objective's Amount fills the description's single argument. For example,
        // a first objective with Amount 5 gives "5", and no objectives, or a first entry that is
        // not a LionRushObjective, gives "0".
        int objectiveAmount = 0;
        int objCount = 0;

        List<object> objList = quest.Objectives;
        if (objList != null && objList.Count > 0)
        {
            objCount = objList.Count;

            LionRushObjective firstObj = objList[0].As<LionRushObjective>();
            if (firstObj != null)
            {
                objectiveAmount = firstObj.Amount;
            }
        }

        if (quest.Description != null)
        {
            LocalizationResult localizedResult = LocalizationManager.AttemptLocalizationInLanguage(LanguageType.English, quest.Description, new string[] { objectiveAmount.ToString() });
            _export.AppendLine(string.Format("description: {0}", localizedResult.Text));
        }

        // The count includes every Objectives entry, whether or not it converts to
        // LionRushObjective.
        _export.AppendLine(string.Format("objectives amount: {0}", objCount));
        if (objList != null)
        {
            foreach (var item in objList)
            {
                LionRushObjective objective = item.As<LionRushObjective>();
                _export.AppendLine(objective.AsFormattedForExport());
            }
        }

        _export.AppendLine(string.Format("coin reward:  {0}", quest.CoinReward));

        // The badge is localized with the overload that takes no format arguments.
        LocalizationResult badgeLocalizedResult = LocalizationManager.AttemptLocalizationInLanguage(LanguageType.English, quest.Badge);
        _export.AppendLine(string.Format("badge:  {0}", badgeLocalizedResult.Text));

        return _export.ToString();
    }

    /// <summary>
    /// Appends space-separated parts in a fixed order: action, condition, amount, power-up used or
    /// not used, single run, theme, death method. Each part is skipped when its source is missing.
    /// For example, action "Jump" with Amount 3 and InSingleRun gives "Jump 3 times in a single
    /// run", and without an action the text starts with a space.
    /// </summary>
    public static string AsFormattedForExport(this LionRushObjective objective)
    {
        StringBuilder result = new StringBuilder();

        LionRushAction action = objective.Action.As<LionRushAction>();
        if (action != null)
        {
            result.Append(action.Name ?? "(action n/a)");
        }

        AmountCondition amountIs = objective.AmountIs.As<AmountCondition>();
        if (amountIs != null)
        {
            result.Append(" ").Append(amountIs.Name ?? "(amountIs n/a)");
        }

        int amount = objective.Amount;
        // Amounts of zero or below add no "times" part.
        if (amount > 0)
        {
            result.Append(" ").Append(string.Format("{0} times", amount));
        }

        object usingPowerUp = objective.UsingPowerUp;
        if (usingPowerUp != null)
        {
            PowerUp usedPowerUp = usingPowerUp.As<PowerUp>();
            result.Append(" ").Append(string.Format("using {0}", usedPowerUp.Name ?? "n/a"));
        }

        object notUsingPowerUp = objective.NotUsingPowerUp;
        if (notUsingPowerUp != null)
        {
            PowerUp notUsedPowerUp = notUsingPowerUp.As<PowerUp>();
            result.Append(" ").Append(string.Format("not using {0}", notUsedPowerUp.Name ?? "n/a"));
        }

        if (objective.InSingleRun)
        {
            result.Append(" in a single run");
        }

        if (objective.Theme != null)
        {
            Theme theme = objective.Theme.As<Theme>();
            if (theme != null)
            {
                result.AppendFormat(" In {0}", theme.Name ?? "n/a");
            }
        }

        if (objective.DeathBy != null)
        {
            DeathMethod deathMethod = objective.DeathBy.As<DeathMethod>();
            if (deathMethod != null)
            {
                result.AppendFormat(" death by {0}", deathMethod.Name ?? "n/a");
            }
        }

        return result.ToString();
    }
}
