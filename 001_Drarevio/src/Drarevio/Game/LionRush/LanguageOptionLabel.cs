/*
 * Keeps a Localizable label set to the current language's primary descriptor key. It subscribes to
 * language changes in Awake and unsubscribes in OnDestroy.
 */
using System;
using Drarevio.Library.Localization;
using Drarevio.Library.Pattern;
using UnityEngine;

namespace Drarevio.Game.LionRush
{
    public sealed class LanguageOptionLabel : MonoBehaviour
    {
        #region Property
        public Localizable TextLabel { get; set; }
        #endregion

        #region MonoBehavior Event
        void Awake()
        {
            this.TextLabel = gameObject.GetComponent<Localizable>();
            LocalizationManager.OnLanguageChanged += OnLanguageChanged;
        }

        void OnEnable()
        {
            // Stays subscribed while disabled; this call gives the label its value on first show
            // and on each later enable.
            this.OnLanguageChanged(SingletonGeneric<LocalizationManager>.Instance.CurrentLanguageType);
        }

        void OnDestroy()
        {
            LocalizationManager.OnLanguageChanged -= OnLanguageChanged;
        }
        #endregion

        #region Event Delegates
        private void OnLanguageChanged(LanguageType currentLanguage)
        {
            this.TextLabel.SetKey(currentLanguage.GetDescriptor().PrimaryKey);
        }
        #endregion
    }
}
