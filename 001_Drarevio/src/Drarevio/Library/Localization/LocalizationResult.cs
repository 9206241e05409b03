using GameData.LionRush;

namespace Drarevio.Library.Localization
{
    /// <summary>
    /// A class to encapsulate the parameters returned by the <see cref="LocalizationManager.AttemptLocalizationInLanguage"/> method.
    /// </summary>
    public class LocalizationResult
    {
        public UIFont Font;
        public string Text;
        public bool KeyFound;

        /// <summary>
        /// Carries the text found for a key and the font and language it is meant for.
        /// </summary>
        public Language Language;

        public LocalizationResult()
        {
            // nop
        }
    }
}
