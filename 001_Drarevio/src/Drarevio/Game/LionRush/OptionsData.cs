/*
 * Holds the player's option switches; the constructor turns music, SFX, tutorial and graphics on,
 * login off, and sets the language to the name of LanguageType.None.
 */
using System;
namespace Drarevio.Game.LionRush
{
    public class OptionsData
    {
        public bool OptionMusic;
        public bool OptionSFX;
        public bool OptionTutorial;
        public bool OptionGraphics;
        public bool OptionLogin;
        public string OptionLanguage;

        public OptionsData()
        {
            OptionMusic = true;
            OptionSFX = true;
            OptionTutorial = true;
            OptionGraphics = true;
            OptionLogin = false;
            OptionLanguage = LanguageType.None.Name();
        }
    }
}
