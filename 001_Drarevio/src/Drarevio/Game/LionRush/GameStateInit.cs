/*
 * Boots the game. OnEnter loads the local cache. On the first entry in the process it also starts
 * monitors for the data loader, the localization database and the localization manager. When these
 * report completion, the InitComplete transition fires. Later entries only re-initialize the quest
 * tracker. The first update ever processes game data, sorts quests, loads the localization patch
 * and picks the start language; later updates fire InitComplete at once. Both flags are static, so
 * they hold for the whole process.
 */
using System.Collections.Generic;
namespace Drarevio.Game.LionRush
{
    using GameData.LionRush;
    using Drarevio.Library.Data;
    using Drarevio.Library.Localization;
    using Drarevio.Library.Pattern;
    using System;
    using System.Collections;
    using UnityEngine;
    using Debug = Drarevio.Debug.DrarevioDebug;


    public class GameStateInit : GameStateBehaviourBase
	{
		/// <summary>
		/// Static, so the initializer monitors are started once per process, however often this
		/// state is re-entered.
		/// </summary>
		private static bool hasInitialized = false; 
		private static bool _hasUpdatedBefore = false;

		private GameInitializer InitializeMonitor { get; set; }
		private GameDataLoader DataLoader { get; set; }
		private GameDataLoaderAssistant DataLoaderAssistant { get; set; }

		private System.Action delegateOneTimeUpdate { get; set; }

		private void OnInitializationTasksCompleted()
		{
			TriggerTransition();
		}

		private void TriggerTransition()
		{
			Message.GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.InitComplete);
		}

		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			StateAccessor.StateObject.IsOnetimeUpdate = true;

		    // A cache load failure is logged and startup goes on.
		    try
		    {
                // Load local cache
                GamePersistent.GetCacheInterface.InitializeLocalPersistent();
		    }
		    catch (Exception exception)
		    {
		        Debug.LogError(exception.Message, exception.StackTrace);
		    }

            if(!hasInitialized)
			{
				// Kick off initializations
				InitializeMonitor = new GameInitializer(OnInitializationTasksCompleted);
				DataLoader = gameObject.GetComponent<GameDataLoader>();
				DataLoaderAssistant = gameObject.GetComponent<GameDataLoaderAssistant>();
				// all localized text which will be address that could cross to two + after localization db was generated, need to registered here
                LocalizationManager.RegisterNonRTLArgument("menu_welcome", "spin_countdown", "progress_meter");

				// The completion callback given to GameInitializer fires InitComplete once the
				// monitored initializers finish.
				InitializeMonitor.StartMonitor(DataLoader.Initializer);
				InitializeMonitor.StartMonitor(LocalizationDatabase.Instance.Initializer);
				InitializeMonitor.StartMonitor(LocalizationManager.Instance.Initializer);

				hasInitialized = true;
			}
			else 
			{
				QuestTracker.Instance.Initialize();
			}

			yield return null;
		}

		public override IEnumerator OnLeave ( string state, float timeStamp )
		{
			InitializeMonitor = null;
			// Plays the tween on the first UIRoot backwards when that object has a UIPlayTween.
			UIPlayTween uiplayer = UIRoot.list[0].gameObject.GetComponent<UIPlayTween>();

			if (uiplayer != null)
			{
				uiplayer.Play(false);
			}
			
			yield return null;
		}
		
		public override IEnumerator OnUpdate ( string state, float deltaTime, float elapsedTime )
		{
            InfiniteObjectGenerator infiniteGenerator = InfiniteObjectGenerator.instance;
            // Stops the object run and lines up the game manager's tutorial flag with the cached
            // option; any exception there is ignored.
            if ( infiniteGenerator != null  ) {
                infiniteGenerator.spawnObjectRun(false);
                try {
                    bool tutorial = GamePersistent.GetCacheInterface.Options.OptionTutorial;
                    if ( GameManager.instance.showTutorial != tutorial )
                    {
                        GameManager.instance.toggleTutorial();
                    }
                }
                catch (Exception exception)
                {
                    
                }
            }

			// Every update after the first fires InitComplete directly and ends the coroutine.
			if (_hasUpdatedBefore)
			{
				TriggerTransition();
				yield break;
			}
			_hasUpdatedBefore = true;
			

			// Game data must be processed before quests are sorted and languages are read from
			// GameDataManager.
			yield return StartCoroutine(DataLoader.ProcessData(DataLoaderAssistant));

            // Quests are sorted by each quest's Order value.
            GameDataManager<LionRushQuest>.List.Sort((each)=> { return each.Order; });

			// load Localization patch and update the database
            var localizationDBPatchFullPath = string.Format(PathProvider.RemoteAssetbundleURL, "LocalizationPatchAndroid.assetbundle");
			yield return StartCoroutine(LocalizationDatabase.Instance.LoadDatabaseWithPatch(this, localizationDBPatchFullPath));

			// LocalizationManager update the language option according to sapient and inital the localization
			var languageOptions = gameObject.GetComponent<LanguageOptions>();

			try
			{
				// An empty stored option parses to NoLanguage, which falls back to the device
				// code.
				LanguageType languageValue = GamePersistent.GetCacheInterface.Options.OptionLanguage.ToEnumValue<LanguageType>();
                if (languageValue == LanguageType.NoLanguage)
                {
	                string sapientLanguageCode = MultiPlatformHelper.GetSapientLanguageCode();
		            if(string.IsNullOrEmpty(sapientLanguageCode))
		            {
		                sapientLanguageCode = "en";
		            }

                    var languages = GameDataManager<Language>.List;
                    if (languages != null)
                    {
                        Language language =
                            languages.Find(l => l.PortalCode != null && l.Active && 
                                                l.PortalCode.ToLower().Equals(sapientLanguageCode));
                        if (language != null)
                        {
                            try
                            {
                                languageValue = (LanguageType) language.Id;
                            }
                            catch (Exception exception)
                            {
                            }
                        }
                    }
				}
				LocalizationManager.Instance.Initialize( languageOptions.LanguagePrefabLinks,
					languageOptions.DefaultLanguage, languageOptions.DefaultFont, languageValue);
			}
			catch (Exception exception)
			{
				// Any failure in picking the language falls back to initializing from the
				// LanguageOptions component alone.
				LocalizationManager.Instance.Initialize(languageOptions);
			}

			yield return null;
		}
    }
}
