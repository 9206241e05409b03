/*
 * Tests localized texts: the constructor makes a left-to-right and a right-to-left font, loads the
 * game data and the localization database, and links English and Hebrew to the fonts' objects.
 * Dispose initializes the shared manager again with English and no links, so later tests do not
 * see Hebrew.
 */
using System.Collections.Generic;
using Drarevio.Game.LionRush;
using Drarevio.Library.Localization;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Texts, fonts and right-to-left handling of the localization, with Hebrew as the language.</summary>
    [Collection("Engine")]
    public class LocalizationTests : EngineTest
    {
        private readonly UIFont latin;
        private readonly UIFont hebrew;

        public LocalizationTests()
        {
            latin = Font(UIFont.ReadDirection.LTR);
            hebrew = Font(UIFont.ReadDirection.RTL);
            GameDataFixture.Load();
            LocalizationDatabase.Instance.LoadDatabase();
            var links = new List<LanguageObjectLink>
            {
                new LanguageObjectLink { Language = LanguageType.English, Object = latin.gameObject },
                new LanguageObjectLink { Language = LanguageType.Hebrew, Object = hebrew.gameObject },
            };
            // The first test expects a Localizable to use Hebrew after this call, and the latin
            // font for a key that is missing.
            LocalizationManager.Instance.Initialize(links, LanguageType.English, latin, LanguageType.Hebrew);
        }

        public override void Dispose()
        {
            LocalizationManager.Instance.Initialize(null, LanguageType.English, null, LanguageType.English);
            base.Dispose();
        }

        private static UIFont Font(UIFont.ReadDirection direction)
        {
            var font = new GameObject("font").AddComponent<UIFont>();
            font.FontDirection = direction;
            return font;
        }

        [Fact]
        public void TextInAnotherLanguageOrItsFallbackComesWithThatLanguagesFontAndOrientation()
        {
            var english = LocalizationManager.AttemptLocalizationInLanguage(LanguageType.English, "menu_play");
            Assert.Equal("Play", english.Text);
            Assert.Same(latin, english.Font);

            Localizable text = null;
            Engine.Build(() =>
            {
                var label = new GameObject("label").AddComponent<UILabel>();
                text = label.gameObject.AddComponent<Localizable>();
            });
            text.SetKey("menu_play");
            // The Hebrew text comes with the right-to-left font and a negative x scale, which
            // mirrors the label.
            Assert.Same(hebrew, text.Label.bitmapFont);
            Assert.True(text.transform.localScale.x < 0);
            text.SetKey("no_such_key");
            // A missing key shows the key with an asterisk, in the latin font, with the scale back
            // to positive.
            Assert.Equal("no_such_key*", text.Label.text);
            Assert.Same(latin, text.Label.bitmapFont);
            Assert.True(text.transform.localScale.x > 0);
        }

        [Fact]
        public void RightToLeftTextKeepsTheLetterThatEndsALeftToRightRun()
        {
            // Each left-to-right run, "ab" and "12", comes out reversed, the Hebrew letters keep
            // their order and both spaces end up at the ends, with no letter lost.
            Assert.Equal(" baשלום21 ", LocalizationManager.ParseRightToLeftText("ab שלום 12"));
        }

        [Fact]
        public void TheLanguageOptionStartsFromTheFirstLanguageWhenTheCurrentOneIsNotListed()
        {
            var options = new LanguageOptionList();
            // None is not a listed language, so changing the language must start from the first
            // one, English.
            options.UpdateLanguageOption(LanguageType.None);
            options.AttemptChangeLanguage();
            Assert.Equal(LanguageType.English, LocalizationManager.Instance.CurrentLanguageType);
        }
    }
}
