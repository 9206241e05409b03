/*
 * Supplies platform values: a portal country code, platform and world ids, the cached player's id,
 * and a two-letter language code. The country comes from the current entry of a test override list
 * when that is enabled and non-empty. Otherwise it comes from the device via AndroidDeviceHelper,
 * and either way it is mapped through PortalCodeProvider.
 */
using System;
using UnityEngine;
using GameData;
using GameData.LionRush;

public class MultiPlatformHelper
{
    #region Test Properties
    public static readonly int WORLD_ID = 16;
    public static bool OverrideCountry;
    public static NavigableList<PortalCountry> OverrideCountries = new NavigableList<PortalCountry>();
    #endregion

    public static string GetSapientCountryCode()
    {
        // If OverrideCountry is set but the list is null or empty, control falls through to the
        // device lookup.
        if (OverrideCountry)
            if (OverrideCountries != null && OverrideCountries.Count > 0)
            {
                return OverrideCountries.Current.CountryCode;
            }

        return GetSapientCountryFromMobile();
    }

    private static string GetSapientCountryFromMobile()
    {
        string countryCode = null;

        // might throw exception
        try
        {
            // Any exception leaves countryCode null, and that null still goes to
            // PortalCodeProvider.
            countryCode = AndroidDeviceHelper.RequestCountryCode();
        }
        catch (Exception)
        {
        }

        return PortalCodeProvider.GetPortalCodeByCountry(countryCode);
    }
    
    public static string GetPlatformId()
    {
        return "Android";
    }

    public static int GetWorldId()
    {
       return WORLD_ID;
    }

    public static string GetPlayerId()
    {
        var player = Drarevio.Game.LionRush.GamePersistent.GetCacheInterface.PlayerProfile;
        return player.PlayerID;
    }

    public static string GetSapientLanguageCode()
    {
        var language = Application.systemLanguage;
        // Any language not listed, English included, maps to "en".
        switch (language)
        {
            case SystemLanguage.Spanish:
                return "es";
            case SystemLanguage.Hebrew:
                return "he";
            case SystemLanguage.Portuguese:
                return "pt";
            case SystemLanguage.French:
                return "fr";
            case SystemLanguage.Turkish:
                return "tr";
            case SystemLanguage.Indonesian:
                return "id";
            case SystemLanguage.Greek:
                return "el";
            case SystemLanguage.Italian:
                return "it";
            default:
                return "en";
        }
    }
}
