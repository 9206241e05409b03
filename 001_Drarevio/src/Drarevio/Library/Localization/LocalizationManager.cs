#define LOG_LEVEL_DEBUG

using System;
using System.Collections.Generic;

using Drarevio.Debug;
using Drarevio.Library.Pattern;
using Drarevio.Library.Initializer;

namespace Drarevio.Library.Localization
{
  /// <summary>
  /// Singleton that resolves localized text and fonts. Only one lookup language applies at a time,
  /// and shared static lists are reused between calls, so lookups are not meant to run in parallel.
  /// </summary>
  public class LocalizationManager : SingletonGeneric<LocalizationManager>, IInitializerTaskComplete
  {
    public List<LanguageObjectLink> LanguagePrefabLinks;
    public LanguageType StartingLanguage;
    /// <summary>
    /// Raised after every successful set of CurrentLanguageType, including the one made in
    /// Initialize.
    /// </summary>
    public static Action<LanguageType> OnLanguageChanged;

    private static LanguageType _languageOverride;

    /// <summary>
    /// Only these characters count as right-to-left. Everything else, including spaces and digits,
    /// is treated as left-to-right.
    /// </summary>
    private static readonly string RIGHT_TO_LEFT_CHARACTERS = "כניסהעולםשמקפאדטן.חץתב!ג:רצז,ך?ף";

    static List<string> rtlArguments;
    static List<string> nonRTLArgumentList;

    
    /// <summary>
    /// The functionality of the IInitializer is to the interface to the initialization tasks and states
    /// </summary>
    Action<IInitializerTaskComplete, bool> IInitializerTaskComplete.OnCompleteCallback { get; set; }

    private LanguageType _languageType;
    public static GameData.LionRush.Language CurrentLanguage { get; private set; }



    public IInitializerTaskComplete Initializer {
      get { return this; }
    }

    public LanguageType CurrentLanguageType {
      get {
        return _languageType;
      }

      set {
        long languageId = (int)value;
        GameData.LionRush.Language language = languageId.As<GameData.LionRush.Language>();
        // Inactive languages throw before any state changes, so CurrentLanguage and the listeners
        // keep the previous language.
        if (!language.Active) {
          throw new NotSupportedLanguageException($"[NotSupportedLanguageException] {value} is not supported in final release");
        }

        CurrentLanguage = language;
        _languageType = value;

        NotifyLanguageChange();
      }
    }

    public UIFont DefaultFont       { get; private set; }
    
    public LanguageType LanguageDefault => LanguageType.English;


    public static UIFont GetCurrentLanguageFont()
    {
      if (Instance == null) {
        return null;
      }
      return GetUIFontForLanguage(Instance.CurrentLanguageType);
    }
    
    public static UIFont GetUIFontForLanguage(LanguageType language)
    {
      if (Instance.LanguagePrefabLinks != null) {
        LanguageObjectLink languageObjectLink = Instance.LanguagePrefabLinks.Find(_ => _.Language == language);
        if (languageObjectLink != null) {
          UnityEngine.GameObject uiFontPrefab = languageObjectLink.Object;
          if (uiFontPrefab != null) {
            UIFont uiFont = uiFontPrefab.GetComponent<UIFont>();
            if (uiFont != null) {
              return uiFont;
            }            
          }
        }
      }
      return Instance?.DefaultFont;
    }

    public static LocalizationResult AttemptLocalizationInLanguage(LanguageType language, string key, params string[] arguments)
    {
      LocalizationResult result = null;

      if (language != LanguageType.None) {
        // The override stays set for the whole call, so nested argument lookups use the same
        // language. It is reset to None afterwards, even when the lookup throws.
        _languageOverride = language;
        try {
          result = AttemptLocalization(key, arguments);
        }
        finally {
          _languageOverride = LanguageType.None;
        }
      }

      return result;
    }

    /// <summary>
    /// If a key's arugment is another string/key, it will be translated first. If the translation result is an int, the result is the same. To prevent this, this function adds the key
    /// or string-int to a nonRTL list in which the translation result will still be processed as left-to-right.
    /// </summary>    
    public static void RegisterNonRTLArgument(params string[] stringKeyParams)
    {
        if (nonRTLArgumentList == null)
        {
            nonRTLArgumentList = new List<string>();
        }

        foreach (string key in stringKeyParams)
        {
            if (!nonRTLArgumentList.Contains(key))
            {
                nonRTLArgumentList.Add(key);
            }
        }
    }

    /// <summary>
    /// Attempts to find text in the localization database. Uses arguments to: 1/ be able to look up any arguments for the key, 2/ format the result string.
    /// </summary>
    /// <param name="arguments">Arguments are lookup keys or values used to format the result. Depending on language, argument order is either left to right or right to left.</param>
    /// <returns>LocalizationResult</returns>
    public static LocalizationResult AttemptLocalization(string key, params string[] arguments)
    {
      LocalizationResult result = new LocalizationResult();
      UIFont displayFont = null;

      var database = LocalizationDatabase.Instance.Database;

      if (Instance != null && database != null) {

        // KeyFound is true when the key exists even if it has no entry for this language. In that
        // case Text still ends up as the "key*" fallback.
        if (result.KeyFound = database.ContainsKey(key)) {

          var languageDictionary = database[key];

          LanguageType language = _languageOverride == LanguageType.None ? Instance.CurrentLanguageType : _languageOverride;
          long languageId = Convert.ToInt64(language);
          GameData.LionRush.Language currentLanguage = languageId.As<GameData.LionRush.Language>();
          if (currentLanguage != null) {
            result.Language = currentLanguage;
            string strLanguage = currentLanguage.GoogleCode;

            // Null here means the language has no translation, which leads to the fallback below.
            string formattedResult = languageDictionary.ContainsKey(strLanguage) ? languageDictionary[strLanguage] : null;

            // Format the result string if the key found contains arguments
            if (languageDictionary.ContainsKey(strLanguage) && arguments != null && arguments.Length > 0) {
              
              if (currentLanguage.IsRightToLeft){
                // Nested AttemptLocalization calls pass no arguments, so they never reach this
                // point and never clear rtlArguments during the loop.
                if (rtlArguments == null) {
                  rtlArguments = new List<string>();
                }
                else {
                  rtlArguments.Clear();
                }
              }

              for (int i = 0; i < arguments.Length; i++) {
                var arg = arguments[i];

                // In right-to-left mode a skipped argument is left out of rtlArguments, so later
                // arguments shift down one placeholder index. In left-to-right mode the argument
                // keeps its slot.
                if (string.IsNullOrEmpty(arg)) {
                  continue;
                }

                if (currentLanguage.IsRightToLeft) { // We need to convert argument strings and reverse key if needed                  
                  // An argument is reversed when it parses as an int or when the outer key is
                  // registered. For example, "250" becomes "052".
                  if (int.TryParse(arg, out int onlyNumber) || (nonRTLArgumentList != null && nonRTLArgumentList.Contains(key))) { // We need to reverse any numbers and any key registered without RTL handling, as Arabic will process them as RTL if not.
                    arg = ReverseString(arg); // EG "!50XP" from "50XP!"
                  }

                  // The argument as given is used as the lookup key; the reversed value is kept
                  // only when it is not a key.
                  LocalizationResult resultArgument = AttemptLocalization(arguments[i]);
                  
                  if (resultArgument.KeyFound) {
                    arg = resultArgument.Text;
                  }

                  rtlArguments.Add(arg);
                }
                else { // Left to right like English                  
                  LocalizationResult resultArgument = AttemptLocalization(arg);

                  if (resultArgument.KeyFound) {
                    // This writes into the params array, so a caller that passes its own array
                    // sees it changed.
                    arguments[i] = resultArgument.Text;
                  }
                }
              }

              try {
                if (currentLanguage.IsRightToLeft) {
                  formattedResult = string.Format(formattedResult, rtlArguments.ToArray());
                }
                else {
                  formattedResult = string.Format(formattedResult, arguments);
                }
              }
              catch (Exception ex) {
                DrarevioDebug.LogError($"[{key}] {formattedResult}", ex.Message);

                if (currentLanguage.IsRightToLeft) {
                  foreach (string arg in rtlArguments) {
                    DrarevioDebug.LogError($"     argument: <{arg}>");
                  }
                }
                else {
                  foreach (string arg in arguments) {
                    DrarevioDebug.LogError($"     argument: <{arg}>");
                  }
                }
              }
            }

            result.Text = formattedResult;

            displayFont = GetUIFontForLanguage(language);
            // Without a font for the language the text is dropped and the fallback is used
            // instead.
            if (displayFont == null) {
              result.Text = null;
            }
          }
        }
      }

      if (result.Text == null) {
        // A missing text shows as the key plus "*", for example "SHOP_TITLE" becomes
        // "SHOP_TITLE*", drawn with the default language's font.
        result.Text = $"{key}*";
        displayFont = GetUIFontForLanguage(Instance.LanguageDefault);
      }
      result.Font = displayFont;

      return result;
    }

    public static string ProcessTextForDisplay(string text, GameData.LionRush.Language language = null)
    {
      if (language == null)
      {
        language = CurrentLanguage;
      }
      if (language != null && language.IsRightToLeft)
      {
        return ParseRightToLeftText(text);
      }
      return text;
    }

    public static string ParseRightToLeftText(string inputText)
    {
      if (inputText == null)
      {
        return null;
      }

      string outputText = string.Empty;
      string tempSub = string.Empty;

      char[] characters = inputText.ToCharArray();

      for (int i = 0; i < characters.Length; i++)
      {
        bool isCharacterLeftToRight = GetIsCharacterLeftToRight(characters[i]);

        if (isCharacterLeftToRight == true)
        {
          // Collects a run of consecutive left-to-right characters. The run ends at the first
          // right-to-left character or at the end of the input.
          while (GetIsCharacterLeftToRight(characters[i]) == true)
          {
            tempSub += characters[i]; 

            if (i < characters.Length - 1)
            {
              i++;
            }
            else
            {
              break;
            }
          }

          // The right-to-left character that ended the run is left for the for loop to add.
          if (GetIsCharacterLeftToRight(characters[i]) == false)
          {
            i--;
          }

          // The run is reversed as a unit, so "ab 12" becomes "21 ba". A single character needs no
          // reversal.
          if (tempSub.Length > 1)
          {
            tempSub = ReverseString(tempSub);
          }
          
          outputText += tempSub;
          tempSub = string.Empty;
        }
        else
        {
          outputText += characters[i];
        }
      }
      return outputText;
    }

    private static bool GetIsCharacterLeftToRight(char theCharacter)
    {
      bool isRightToLeft = RIGHT_TO_LEFT_CHARACTERS.Contains(theCharacter.ToString());
      return !isRightToLeft;
    }

    /// <summary>
    /// Properly reverse a string
    /// </summary>
    public static string ReverseString(string toReverse)
    {
      char[] array = toReverse.ToCharArray();
      Array.Reverse(array);
      return new string(array);
    }

    public void Initialize(LanguageOptions options)
    {
      // DefaultLanguage is used both as the starting language and as the fallback.
      Initialize(options.LanguagePrefabLinks, options.DefaultLanguage, options.DefaultFont, options.DefaultLanguage);
    }
    
    public void Initialize(List<LanguageObjectLink> languagePrefabList, LanguageType defaultLanguage, UIFont defaultFont, LanguageType currentLanguageType)
    {
      LanguagePrefabLinks = languagePrefabList;
      DefaultFont = defaultFont;

      try {
        CurrentLanguageType = currentLanguageType;
      } catch (Exception) {
        // If the default language is also inactive, this exception is not caught and propagates to
        // the caller.
        CurrentLanguageType = defaultLanguage;
      }

      // Completion is always reported as successful once a language has been set.
      if (Initializer != null && Initializer.OnCompleteCallback != null) {
        Initializer.OnCompleteCallback(Initializer, true);
      }
    }


    private void NotifyLanguageChange() 
    {
      if (OnLanguageChanged != null) {
        OnLanguageChanged(CurrentLanguageType);
      }
    }
  }
}
