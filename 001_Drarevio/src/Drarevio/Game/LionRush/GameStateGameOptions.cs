/*
 * Options menu state that toggles music, sound effects, graphics quality, tutorial, language and
 * sign-in. It works on the cached OptionsData. Incoming Options messages addressed to this
 * instance are sent to a handler keyed by the message text. Each toggle flips a setting, applies
 * it, and broadcasts an UpdateOptions message carrying the settings. OnEnter loads the settings
 * and subscribes to language changes, and OnLeave unsubscribes, syncs the language and writes the
 * settings back to the cache.
 */
#define LOG_LEVEL_DEBUG

namespace Drarevio.Game.LionRush
{
	using Drarevio.Debug;
	using Drarevio.Game.LionRush.Message;
	using Drarevio.Library.Event;
	using Drarevio.Library.FrontEnd;
	using Drarevio.Library.Localization;
	using Drarevio.Library.Pattern;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using OptionHandler = System.Action<Drarevio.Library.Event.GameMessage>;
	using Debug = Drarevio.Debug.DrarevioDebug;

	public class GameStateGameOptions : GameStateBehaviourBase, IGameMessageListener
	{
		#region Option Handlers

		/// <summary>
		/// Maps an option name to its handler; filled once in the constructor, so each name appears
		/// only once.
		/// </summary>
		private Dictionary<string, OptionHandler> OptionHandlers = new Dictionary<string, OptionHandler>();

		private PopupOption accept;
		private PopupOption cancel;

		public GameStateGameOptions()
		{
			OptionHandlers.Add(GameMessageParameterKey.OptionsMusic.Name(), HandleOptionMusic);
			OptionHandlers.Add(GameMessageParameterKey.OptionsSFX.Name(), HandleOptionSFX);
			OptionHandlers.Add(GameMessageParameterKey.OptionsGraphics.Name(), HandleOptionGraphics);
			OptionHandlers.Add(GameMessageParameterKey.OptionsLanguage.Name(), HandleOptionLanguage);
			OptionHandlers.Add(GameMessageParameterKey.OptionsToggleTutorial.Name(), HandleOptionTutorial);
			OptionHandlers.Add(GameMessageParameterKey.OptionsLogin.Name(), HandleOptionLogin);
		}

		string IGameMessageListener.SubscribedMessage
		{
			get
			{
				return GameMessageHelper.GetMessageKey(GameMessageKey.Options);
			}
		}

		/// <summary>
		/// Handles only messages whose Receiver is this instance. An unknown option name throws
		/// KeyNotFoundException, which is caught, so the method returns false.
		/// </summary>
		bool IGameMessageListener.ProcessMessage(GameMessage message)
		{
			bool result = false;

			if (message.Receiver == this)
			{
				try
				{
					OptionHandlers[message.Message].Invoke(message);
					result = true;
				}
				catch (KeyNotFoundException)
				{ }
			}

			return result;
		}

		#endregion

		/// <summary>
		/// Set in OnEnter; the handlers read it, so they only work after the state has been
		/// entered.
		/// </summary>
		private OptionsData Settings { get; set; }
		private LanguageOptionList LanguageOptionList { get; set; }

		private void Destroy()
		{
			OptionHandlers.Clear();
			OptionHandlers = null;
		}
		
		private void HandleOptionMusic(GameMessage message)
		{
			Settings.OptionMusic = !Settings.OptionMusic;
			AudioPlayerManager.BGMPlayer.Toggle(Settings.OptionMusic, false);

			UpdateDisplay();
		}
		
		private void HandleOptionSFX(GameMessage message)
		{
			Settings.OptionSFX = !Settings.OptionSFX;
			// Ambient sound follows the SFX toggle, so both players share one setting.
			AudioPlayerManager.SFXPlayer.Toggle(Settings.OptionSFX, true);
			AudioPlayerManager.AmbientPlayer.Toggle(Settings.OptionSFX, true);

			UpdateDisplay();
		}
		
		private void HandleOptionGraphics(GameMessage message)
		{
			Settings.OptionGraphics = !Settings.OptionGraphics;

			// Index 0 is HD(high) 1 is SD(low) 
			QualitySettings.SetQualityLevel(Settings.OptionGraphics ? 0 : 1);

			UpdateDisplay();
		}
		
		private void HandleOptionLanguage(GameMessage message)
		{
			LanguageOptionList.AttemptChangeLanguage();
		}
		
		private void HandleOptionTutorial(GameMessage message)
		{
			// Activates the object generator before toggling the tutorial on the game manager.
			InfiniteObjectGenerator.instance.gameObject.SetActive(true);     
			Settings.OptionTutorial = !Settings.OptionTutorial;

			GameManager.instance.toggleTutorial();
		
			UpdateDisplay();
		}

		private void HandleOptionLogin(GameMessage message)
		{
			// The setting is read from the live connection rather than the stored value. A missing
			// connection counts as signed out.
			Settings.OptionLogin = ConnectionController.Instance != null && ConnectionController.Instance.IsUserSignedIn;
			if (!Settings.OptionLogin)
			{
				// When signed out, the option starts the login transition instead of toggling.
				GameMessageHelper.SendFSMTransitionEvent(GameTransitionEvent.AttemptLogin);
				UpdateDisplay();
			}
			else
			{
				// The popup options are made on first use and reused; Cancel has no action.
				if (this.accept == null)
				{
					accept = new PopupOption("Okay", this.OnAttemptSignOut, PopupOption.Type.yes);
					cancel = new PopupOption("Cancel", null, PopupOption.Type.no);
				}
				
				PopupManager.Show("settings_suresignout", new PopupOption[] {accept, cancel});
			}

		}

		private void OnAttemptSignOut()
		{
			// Signing out also clears all persistent cache and shows the guest notice.
			ConnectionController.Instance.AttemptSignOut();
			Settings.OptionLogin = false;
			GamePersistent.GetCacheInterface.CleanAllPersistent();
			UpdateDisplay();
            DropDownMessageController.ShowMessage("menu_signedinguest");
		}
		
		/// <summary>
		/// Called by LocalizationManager once the language really changes, and from OnLeave to
		/// store the current language.
		/// </summary>
		private void OnLanguageChanged(LanguageType language)
		{
			LanguageOptionList.UpdateLanguageOption(language);

			Settings.OptionLanguage = language.Name();
		}

		private void UpdateDisplay()
		{
			// The message carries Settings under "OptionData"; OptionLogin is refreshed from the
			// connection before the message is sent.
			GameMessage message = GameMessageHelper.GetMessage(GameMessageKey.UpdateOptions, null, null);
			message.AddData("OptionData", Settings);
            Settings.OptionLogin = ConnectionController.Instance != null && ConnectionController.Instance.IsUserSignedIn;
			GameMessenger.SendMessage(message);
		}

		public override IEnumerator OnEnter ( string state, float timeStamp )
		{
			// Settings come from the persistent cache, and OnLeave stores them back under
			// CacheType.Options.
			Settings = GamePersistent.GetCacheInterface.Options;
			
			if(LanguageOptionList == null)
			{
				LanguageOptionList = new LanguageOptionList();
			}

			LanguageOptionList.UpdateLanguageOption(LocalizationManager.Instance.CurrentLanguageType);
			// Paired with the unsubscribe in OnLeave, so the handler is not added twice across
			// entries.
			LocalizationManager.OnLanguageChanged += OnLanguageChanged;
			
			UIPresentationDelegate.Show(GameMessageKey.Options);

			yield return null;
		}

		public override IEnumerator OnLeave( string state, float timeStamp )
		{
			LocalizationManager.OnLanguageChanged -= OnLanguageChanged;
			
			// Catches a language change that did not reach OnLanguageChanged, so the saved setting
			// matches the current language.
			if(!Settings.OptionLanguage.Equals(LocalizationManager.Instance.CurrentLanguageType.Name()))
			{
				OnLanguageChanged(LocalizationManager.Instance.CurrentLanguageType);
			}

			GamePersistent.GetCacheInterface.SetCache(CacheType.Options, Settings);

			UIPresentationDelegate.Hide(GameMessageKey.Options);
			UIPresentationDelegate.Hide(GameMessageKey.PlayMenu);
			yield return null;
		}

		public override IEnumerator OnUpdate(string state, float deltaTime, float elapsedTime)
		{
			yield return null;
		}
	}
}
