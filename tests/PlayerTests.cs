/*
 * Drives the built game end to end. Each test starts Player.dll as its own dotnet process, writes
 * a script of commands to its standard input and reads everything it prints. Play points the
 * child's PlayerPrefs at the test's temporary folder, sets the device language and gives it a free
 * port for its portal. It then cuts the output into the text of each screen command, and Number
 * reads labelled counts out of that text. Assertions check screen contents and the analytics calls
 * logged anywhere in the output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs as a player reaches them: the start (player/) runs in a process of its own – the game
    /// keeps process-wide state, as in Unity – on a script of its commands, with its portal stand-in
    /// on a free port and its PlayerPrefs in a folder of the test.
    /// </summary>
    public class PlayerTests : IDisposable
    {
        /// <summary>
        /// Prefix for scripts that start past loading. The start-up test shows the Guest and SignIn
        /// buttons after waits of 1, 6 and 6, which add up to this 13.
        /// </summary>
        private const string Start = "wait 13\n";
        /// <summary>
        /// One folder per test instance holds the child's PlayerPrefs and the portal.json read back
        /// by the high-score test. Dispose removes it recursively.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("lionrush").FullName;

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>The output of the run, and each screen it showed.</summary>
        private (string All, string[] Screens) Play(string script, string deviceLanguage = "English")
        {
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            start.Environment["UNITY_PLAYERPREFS_DIR"] = folder;
            start.Environment["UNITY_SYSTEM_LANGUAGE"] = deviceLanguage;
            // The port is probed and released here, and the child opens its portal on it.
            start.Environment["PORTAL_PORT"] = PortalTests.FreePort().ToString();
            // The child starts without these two variables even when the test runner has them set.
            start.Environment.Remove("PORTAL_ENDPOINT");
            start.Environment.Remove("PORTAL_DATA");
            using (var player = Process.Start(start))
            {
                // The whole script goes in at once with quit appended, and closing the input ends
                // the stream. The process needs no further input, and ReadToEnd returns once it
                // has exited.
                player.StandardInput.Write(script + "\nquit\n");
                player.StandardInput.Close();
                string output = player.StandardOutput.ReadToEnd();
                player.WaitForExit();
                // Splits wherever a line begins with "> " and keeps only the pieces that start
                // with "screen". Screens[i] is then the output of the i-th screen command; a
                // script with three screen commands gives Screens[0] to Screens[2].
                return (output, Regex.Split(output, "^> ", RegexOptions.Multiline).Where(each => each.StartsWith("screen")).ToArray());
            }
        }

        private static int Number(string screen, string label)
        {
            // Matches a line such as "   Steps: 42" at any indent and parses 42. If the label is
            // missing, the group is empty and int.Parse throws, which fails the test.
            return int.Parse(Regex.Match(screen, "^ *" + label + ": ([0-9]+)", RegexOptions.Multiline).Groups[1].Value);
        }

        [Fact]
        public void StartUpLoadsTheDataInTheDeviceLanguageAndShowsLoadingTipsThenTheSignInChoice()
        {
            // Screens come at 1, 7 and 13 time units, with Hebrew as the device language.
            var run = Play("wait 1\nscreen\nwait 6\nscreen\nwait 6\nscreen", "Hebrew");
            Assert.Contains("Tip: טוען...", run.Screens[0]);
            Assert.Matches("Tip: טיפ: .+", run.Screens[1]);
            Assert.Contains("Bar <loading_bar>", run.Screens[1]);
            Assert.Contains("[Guest]", run.Screens[2]);
            Assert.Contains("[SignIn]", run.Screens[2]);
        }

        [Fact]
        public void AGuestPicksLeenaAndRunsCollectingOrbsAndPowerUpsCompletingAQuestPausingOnTheWay()
        {
            // Screens in order: 0 after choosing Guest, 1 after ScrollLeft, 2 after three orbs and
            // three CoinMagnet pickups, 3 after the P key, 4 after Continue, 5 one wait later, 6
            // twenty waits later.
            var run = Play(Start + "tap Guest\nwait 3\nscreen\ntap ScrollLeft\nwait 1\nscreen\ntap Play\nwait 3\norb\norb\norb\n" +
                "powerup CoinMagnet\nwait 1\npowerup CoinMagnet\nwait 1\npowerup CoinMagnet\nwait 1\nscreen\nkey P\nwait 1\nscreen\ntap Continue\nwait 1\nscreen\nwait 1\nscreen\nwait 20\nscreen");
            // guest
            Assert.Contains("Message: You are playing as a guest", run.Screens[0]);
            Assert.Contains("sendEvent(\"Player\", \"Played as Guest\"", run.All);
            // character selection
            Assert.Contains("Intro Set Max", run.Screens[0]);
            Assert.Contains("Intro Set Leena", run.Screens[1]);
            // the run: steps, orbs, power-up, quest
            Assert.True(Number(run.Screens[2], "Steps") > 0);
            // Three orb commands give exactly 3 orbs.
            Assert.Equal(3, Number(run.Screens[2], "Orbs"));
            Assert.Contains("PowerUp <npc_coinmagnet>", run.Screens[2]);
            Assert.Contains("Speech: Coin magnet!", run.Screens[2]);
            // The quest message appears once the magnet has been picked up the three times
            // scripted above.
            Assert.Contains("Message: Use the magnet 3 times", run.Screens[2]);
            // a gesture hint of the tutorial; the power-up ends with its time
            Assert.Matches("TutorialIcon <tutorial_[a-z]+>\n *TutorialText: .+\n *TutorialFinger", run.Screens[2]);
            // Twenty waits after the last pickup, the power-up icon is gone.
            Assert.DoesNotContain("PowerUp <", run.Screens[6]);
            // pause and continue
            Assert.Contains("== PauseGame", run.Screens[3]);
            Assert.DoesNotContain("[PauseButton]", run.Screens[3]);
            Assert.DoesNotContain("== PauseGame", run.Screens[4]);
            // Steps grow between the two screens after Continue, so the run resumed.
            Assert.True(Number(run.Screens[5], "Steps") > Number(run.Screens[4], "Steps"));
            // analytics, and the jump to the next section
            Assert.Contains("sendScreen(\"Run: Magic Forest\")", run.All);
            // Both section names reach analytics, so the run moved on from the first section to
            // the next.
            Assert.Contains("sendScreen(\"Run: Snakella's Cave\")", run.All);
        }

        [Fact]
        public void ASignedInPlayerDiesRevivesWithATokenThenGetsAHighScoreSyncedToThePortalAndRetries()
        {
            // Screens: 0 after SignIn, 1 at the revive dialog after the pit, 2 after Revive, 3
            // after the second crash, 4 the score summary after NoThanks, 5 ten waits later, 6 and
            // 7 during the retry. The Options visit toggles Tutorial before the run.
            var run = Play(Start + "tap SignIn\nwait 3\nscreen\ntap Options\nwait 2\ntap Tutorial\nwait 1\ntap Back\nwait 2\ntap Play\nwait 3\norb\n" +
                "crash Pit\nwait 2\nscreen\ntap Revive\nwait 2\nscreen\nwait 1\ncrash MobObstacle\nwait 2\nscreen\ntap NoThanks\nwait 3\nscreen\nwait 10\nscreen\n" +
                "tap Play\nwait 2\nscreen\nwait 1\nscreen");
            // sign-in through the portal's login page
            Assert.Contains("login_ok", run.All);
            Assert.Contains("== CharacterSelection", run.Screens[0]);
            // death, and a revive that takes the token
            Assert.Contains("ReviveTokens: 1", run.Screens[1]);
            Assert.Contains("ReviveTokenCount: 1", run.Screens[1]);
            Assert.DoesNotContain("== ReviveDialog", run.Screens[2]);
            Assert.DoesNotContain("ReviveTokenCount", run.Screens[2]);
            Assert.Contains("Message: Second chance", run.Screens[2]);
            // The revive spent the only token, so the second crash shows none.
            Assert.Contains("ReviveTokens: 0", run.Screens[3]);
            // score summary: score, high score, quests, then the sync
            var summary = run.Screens[4];
            // Score is Steps plus five per orb. For example, 200 steps and 1 orb give 205.
            Assert.Equal(Number(summary, "Steps") + 5 * Number(summary, "Orbs"), Number(summary, "Score"));
            Assert.Contains("NewRecord <new_record>", summary);
            Assert.Contains("Title: Into the pit", run.Screens[5]);
            Assert.Contains("== PlayMenu", run.Screens[5]);
            Assert.Contains("Message: Progress saved", run.Screens[5]);
            Assert.Contains("sendEvent(\"Player\", \"Submitted Score\"", run.All);
            // Single requires exactly one player's entry in the saved progress, and its Score must
            // equal the summary's.
            var progress = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder, "portal.json"))).RootElement.GetProperty("Progress").EnumerateObject().Single().Value;
            Assert.Equal(Number(summary, "Score"), progress.GetProperty("Score").GetInt32());
            // retry: a new run
            Assert.DoesNotContain("== ScoreSummary", run.Screens[6]);
            // The retry counts fewer steps than the finished run, so it started again from zero.
            Assert.True(Number(run.Screens[6], "Steps") < Number(summary, "Steps"));
            Assert.True(Number(run.Screens[7], "Steps") > Number(run.Screens[6], "Steps"));
        }

        [Fact]
        public void AGuestWhoSignsInFromTheScoreSummaryComesBackToItWithTheRunSaved()
        {
            // As a guest, NoThanks leads after fourteen waits to a sign-in prompt. PopupOption0
            // accepts it, and Progress with StatsTab opens the lifetime stats.
            var run = Play(Start + "tap Guest\nwait 3\ntap Options\nwait 2\ntap Tutorial\nwait 1\ntap Back\nwait 2\ntap Play\nwait 3\norb\n" +
                "crash Pit\nwait 2\ntap NoThanks\nwait 14\nscreen\ntap PopupOption0\nwait 10\nscreen\ntap Progress\nwait 2\ntap StatsTab\nwait 1\nscreen");
            Assert.Contains("Message: Sign in to save your score?", run.Screens[0]);
            Assert.Contains("login_ok", run.All);
            Assert.Contains("== ScoreSummary", run.Screens[1]);
            Assert.Contains("== PlayMenu", run.Screens[1]);
            Assert.Contains("Progress saved", run.All);
            // the summary's Progress button, and the run counted once in the lifetime stats
            Assert.Equal(Number(run.Screens[1], "Steps"), Number(run.Screens[2], "TotalSteps"));
        }

        [Fact]
        public void OptionsTakeEffectAtOnceAndStayAfterARestartSigningOutLeavesAGuest()
        {
            // Toggles four options, taps Language three times, then Login. Screens: 0 on opening
            // Options, 1 after the toggles, 2 after the first Language tap, 3 at the sign-out
            // prompt, 4 after PopupOption0 confirms.
            var run = Play(Start + "tap SignIn\nwait 3\ntap Options\nwait 2\nscreen\ntap Music\ntap SFX\ntap Tutorial\ntap Graphics\nwait 1\nscreen\n" +
                "tap Language\nwait 1\nscreen\ntap Language\nwait 1\ntap Language\nwait 1\ntap Login\nwait 1\nscreen\ntap PopupOption0\nwait 1\nscreen\ntap Back\nwait 2");
            Assert.Contains("[Music] <80music_icon>", run.Screens[0]);
            Assert.Contains("[Login] <80logout_icon>", run.Screens[0]);
            Assert.Contains("[Music] <80music_icon-grey>", run.Screens[1]);
            Assert.Contains("[SFX] <80sfx_icon-grey>", run.Screens[1]);
            Assert.Contains("[Tutorial] <80tutorial_icon-grey>", run.Screens[1]);
            Assert.Contains("[Graphics] <80graphic_icon-grey>", run.Screens[1]);
            Assert.Contains("sendScreen(\"UI: Settings\")", run.All);
            // language: Hebrew, right to left
            Assert.Contains("LanguageName: עברית", run.Screens[2]);
            Assert.Contains("LoginTitle: התנתק", run.Screens[2]);
            // sign out
            Assert.Contains("Message: Are you sure you want to sign out?", run.Screens[3]);
            Assert.Contains("[Login] <80signin_icon>", run.Screens[4]);
            Assert.Contains("Message: You are playing as a guest", run.Screens[4]);

            // A second process with the same folder reads the settings saved by the first.
            var again = Play(Start + "tap Guest\nwait 3\ntap Options\nwait 2\nscreen");
            Assert.Contains("[Music] <80music_icon-grey>", again.Screens[0]);
            Assert.Contains("[Graphics] <80graphic_icon-grey>", again.Screens[0]);
            Assert.Contains("LanguageName: English", again.Screens[0]);
        }

        [Fact]
        public void TheProgressViewListsTheQuestsAndTheLifetimeStats()
        {
            // Two orbs, then a pit crash; screen 0 is the quest list and screen 1 the stats tab.
            var run = Play(Start + "tap Guest\nwait 3\ntap Play\nwait 3\norb\norb\ncrash Pit\nwait 2\ntap NoThanks\nwait 3\n" +
                "tap Progress\nwait 2\nscreen\ntap StatsTab\nwait 1\nscreen");
            Assert.Contains("Title: Into the pit", run.Screens[0]);
            // Crashing into the pit completes one of the 13 quests.
            Assert.Contains("Completed: Quests 1/13", run.Screens[0]);
            Assert.Contains("sendScreen(\"UI: Progress Quest\")", run.All);
            // The two orb commands give TotalOrbs 2.
            Assert.Equal(2, Number(run.Screens[1], "TotalOrbs"));
            Assert.True(Number(run.Screens[1], "TotalSteps") > 0);
        }

        [Fact]
        public void TheDailySpinGivesAGuestAPrizeAndCountsDownToTheNextSpinPeriod()
        {
            // Spin as a guest first asks to sign in, and PopupOption1 goes on without signing in.
            // Screen 1 shows the prize; screen 2 shows Spin again after Confirm and Back.
            var run = Play(Start + "tap Guest\nwait 3\ntap Spin\nwait 2\nscreen\ntap PopupOption1\nwait 1\ntap SpinWheel\nwait 2\nscreen\n" +
                "tap Confirm\nwait 1\ntap Back\nwait 2\ntap Spin\nwait 2\nscreen");
            Assert.Contains("Message: Sign in with your Online World account?", run.Screens[0]);
            Assert.Matches("Description: You won .+", run.Screens[1]);
            Assert.Contains("sendEvent(\"Player\", \"Spun Wheel\"", run.All);
            // Right after a spin, the wait until the next one reads just under 24 hours.
            Assert.Matches("TimerText: 23:59:[0-9]{2}", run.Screens[2]);
        }
    }
}
