using System;
using System.Collections;
using System.ComponentModel;


using Drarevio.Debug;
using Drarevio.Library.Initializer;
using Drarevio.Library.Pattern;

using UnityEngine;




namespace Drarevio.Library.Localization
{
    /// <summary>
    /// Refreshes a label's translated text from Key and Params when localization first becomes
    /// ready and whenever the language changes.
    /// </summary>
    [RequireComponent(typeof(UILabelOrientationHelper))]
    public class Localizable : DrarevioMonoBehaviour
    {
        public string Key;
        public string[] Params;
        public bool AllowPositionChange = true;
        public bool MaintainOriginalPivot;

        private UILabelOrientationHelper orientationHelper;

        private UILabel label;
        public UILabel Label
        {
            get { return label; }
        }

        private bool _awaken = false;

        //////////////////////////////////////////////////////////////////////
        //  public interface 
        //////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Will trigger the localization update on the object that has this script on it.
        /// This is usefull for cached data.
        /// (Or if the attached reference has changed.)
        /// </summary>
        public void Refresh()
        {
            // With an empty key there is nothing to look up, so the label keeps its current text.
            if (string.IsNullOrEmpty(Key)) {
                return;
            }

            Localize();
        }

        /// <summary>
        /// This will set a key used to lookup localization values.
        /// </summary>
        /// <param name="key">The localization key.</param>
        public void SetKey(string key)
        {
            Key = key;
            Localize();
        }

        /// <summary>
        /// This will set a key used to lookup localization values that accepts parameters.
        /// The key format option is: A_KEY
        /// If the selected language has this key value {0} - your word
        /// It will pass it through C#'s 'String.Format' function
        /// 
        /// There should be 1 parameter passed for each environment variable such as {0}.
        /// 
        /// If you use the string.Format method on a phrase you must escape any environment 
        /// variables (curly brackets) to make it literal with two curly brackets.
        /// 
        /// Such as:
        /// {
        ///     "EXAMPLE_ONE": "So be it! {0}",
        ///     "EXAMPLE_TWO": "{{It's resolved.}}",
        ///     "EXAMPLE_THREE": "We will complete {0}% of the quests this year.",
        ///     "EXAMPLE_FOUR": "We will complete {0}% of the quests {1:D}.",
        /// }
        /// </summary>
        /// <param name="key">The localization key.</param>
        /// <param name="keyParams">Params is an array of objects replacing each of the environment variables</param>
        public void SetKey(string key, params string[] keyParams)
        {
            // Params are set before the key because SetKey localizes immediately.
            Params = keyParams;
            SetKey(key);
        }

        /// <summary>
        /// Lets you change the parameters in an already building localization string
        /// without setting the key again.
        /// </summary>
        /// <param name="keyParams"></param>
        public void UpdateParams(params string[] keyParams)
        {
            Params = keyParams;
            Localize();
        }


        //////////////////////////////////////////////////////////////////////////////
        //  event handlers
        //////////////////////////////////////////////////////////////////////////////////
        protected override void HandleEnabled() {
            // Subscribing only while enabled means disabled labels are not refreshed;
            // LocalizableAssistant refreshes them when they are enabled again.
            LocalizationManager.OnLanguageChanged += HandleLanguageChanged;
            base.HandleEnabled();
        }

        protected override void HandleDisabled() {
            LocalizationManager.OnLanguageChanged -= HandleLanguageChanged;
            base.HandleDisabled();
        }

        public void Awake()
        {
            // Localize may call Awake early, so this guard keeps setup to one run.
            if (_awaken) {
                return;
            }

            label = GetComponent<UILabel>();

            // Without a UILabel, _awaken stays false, so each Localize retries this lookup.
            if (null == label) {
                return;
            }

            orientationHelper = label.gameObject.AddComponentIfNotAlreadyAdded<UILabelOrientationHelper>();



            _awaken = true;
        }

        public IEnumerator Start()
        {
            LocalizationManager localizationManager = LocalizationManager.Instance;

            if (null == localizationManager) {
                yield break;
            }

            // Waits for the localization initializer to finish. The handler unsubscribes itself
            // after the first call.
            localizationManager.Initializer.OnCompleteCallback += OnLocalizationReady;
        }

        private void OnLocalizationReady(IInitializerTaskComplete initializer, bool success)
        {
            LocalizationManager.Instance.Initializer.OnCompleteCallback -= OnLocalizationReady;

            Localize();
            
        }

        public void OnDestroy()
        {
            // A label destroyed before localization is ready stops waiting for it.
            LocalizationManager.Instance.Initializer.OnCompleteCallback -= OnLocalizationReady;
        }

        protected void HandleLanguageChanged(LanguageType language)
        {
            Localize();
        }

        private void Localize() {
            if (false == _awaken) {
                Awake();
            }


            // Coroutines cannot start on an inactive object, so localizing while inactive fails.
            StartCoroutine(PerformLocalize());
        }

        private IEnumerator PerformLocalize() {
            if (string.IsNullOrEmpty(Key)) {
                yield break;
            }

            if (null == label) {
                yield break;
            }

            LocalizationResult result = LocalizationManager.AttemptLocalization(Key, Params);

            if (orientationHelper != null) {
                // The label is oriented for the font it is given below, and only when the font
                // changes.
                if (label.bitmapFont != result.Font) {                    
                    orientationHelper.UpdateLabelOrientationBasedOnFont(result.Font);
                }
            }



            //----------------------------------------------------------------
            label.bitmapFont = result.Font;
            label.text = result.Text;
        } // end of IEnumerator PerformLocalize()


    }
}
