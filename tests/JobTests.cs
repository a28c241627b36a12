/*
 * Each test drives a real Form1 through GameHost, either from its first frame (Run) or from the
 * main menu (AtMenu). It acts with screen taps, menu items picked by the opening words of their
 * label, a key press and frame steps. It then checks the state name, the page number, the labels,
 * the static Settings fields and, through Stored, the values written to Settings.xml. Several
 * tests set Settings fields before the host starts so that the menus are built from those values.
 * GameHost.Get is used to read private fields by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ShootinGallery;
using Xunit;

namespace Shootin.Tests
{
    /// <summary>
    /// One test a job, each through a real Form1 driven by taps, keys and frames.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Loads the Settings.xml that sits beside the assembly holding Settings, and returns the
        /// value attribute of the add element with the given key, or null when there is none. Tests
        /// compare it with bool.ToString() or int text such as "True" or "1", so they check what
        /// reached the file and not only the static field.
        /// </summary>
        static string Stored(string key)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "Settings.xml"));
            XmlNode node = doc.SelectSingleNode("//add[@key='" + key + "']/@value");
            return node == null ? null : node.Value;
        }

        [Fact]
        public void StartRunsLogoThenIntroThenMainMenu()
        {
            // Run rather than AtMenu, so the logo and intro are seen; each tap is followed by two
            // frames before the state is checked.
            GameHost.Run(h =>
            {
                h.Frames(1);
                Assert.Equal("Logo", h.State);
                h.Tap(240, 320); h.Frames(2);
                Assert.Equal("Intro", h.State);
                h.Tap(240, 320); h.Frames(2);
                Assert.Equal("Menu", h.State);
                Assert.Equal(new[] { "New Game", "Options", "Other", "Quit" }, h.Labels);
            });
        }

        [Fact]
        public void MainMenuOpensEachPageAndBackReturns()
        {
            GameHost.AtMenu(h =>
            {
                // The pages seen are New Game 5, Target Shootin' Lite 6 (which also makes a
                // TargetsDemoGame), Options 1 and Other 7, and Back steps 6 to 5 to 0. "Want
                // more?" leaves the page at 5.
                h.TapItem("New Game");
                Assert.Equal(5, h.PageNumber);
                h.TapItem("Want more?");
                Assert.Equal(5, h.PageNumber);
                h.TapItem("Target Shootin' Lite");
                Assert.Equal(6, h.PageNumber);
                Assert.IsType<TargetsDemoGame>(h.Game);
                h.TapItem("Back");
                Assert.Equal(5, h.PageNumber);
                h.TapItem("Back");
                Assert.Equal(0, h.PageNumber);
                h.TapItem("Options");
                Assert.Equal(1, h.PageNumber);
                h.TapItem("Back");
                Assert.Equal(0, h.PageNumber);
                h.TapItem("Other");
                Assert.Equal(7, h.PageNumber);
                h.TapItem("Back");
                Assert.Equal(0, h.PageNumber);
            });
        }

        [Fact]
        public void AudioTogglesRelabelAndPersist()
        {
            GameHost.AtMenu(h =>
            {
                h.TapItem("Options");
                h.TapItem("Audio");
                Assert.Equal(2, h.PageNumber);
                // The toggles are named with a colon, as in "Sound:", and each is stored under the
                // name plus "On", e.g. SoundOn.
                foreach (string name in new[] { "Sound", "Music" })
                {
                    bool before = name == "Sound" ? Settings.SoundOn : Settings.MusicOn;
                    h.TapItem(name + ":");
                    bool after = name == "Sound" ? Settings.SoundOn : Settings.MusicOn;
                    Assert.Equal(!before, after);
                    Assert.Contains(name + (after ? ": On" : ": Off"), h.Labels);
                    Assert.Equal(after.ToString(), Stored(name + "On"));
                }
                h.TapItem("Back");
                Assert.Equal(1, h.PageNumber);
            });
        }

        [Fact]
        public void GraphicsTogglesRelabelAndPersist()
        {
            GameHost.AtMenu(h =>
            {
                h.TapItem("Options");
                h.TapItem("Graphics");
                Assert.Equal(3, h.PageNumber);
                // Both arrays line up by index with the first three labels of page 3. The starting
                // value is read from the label's suffix, so the test holds whatever state was
                // saved before.
                string[] labels = { "Background", "Explosions", "FPS Display" };
                string[] keys = { "BGEnabled", "ParticlesEnabled", "FPSEnabled" };
                for (int i = 0; i < 3; i++)
                {
                    bool before = h.Labels[i].EndsWith("On");
                    h.TapItem(labels[i]);
                    Assert.Equal(labels[i] + (before ? ": Off" : ": On"), h.Labels[i]);
                    Assert.Equal((!before).ToString(), Stored(keys[i]));
                }
                Assert.Equal(h.Labels[0].EndsWith("On"), Settings.BGEnabled);
                Assert.Equal(h.Labels[1].EndsWith("On"), Settings.ParticlesEnabled);
                Assert.Equal(h.Labels[2].EndsWith("On"), Settings.FPSEnabled);
                // Frames run after the toggles so that drawing happens with the new options.
                h.Frames(2);
            });
        }

        [Fact]
        public void DifficultyCyclesAndResetZeroesEveryTable()
        {
            // Set before AtMenu so that the pages are built from them. At Easy, 700 in TargetsHS30
            // unlocks the minute game; Medium asks 1200 and Hard asks 3000 on the minute game,
            // whose best here is 5.
            Settings.Difficulty = 1;
            Settings.TargetsHS30 = new[] { 700, 0, 0 };
            Settings.TargetsHS60 = new[] { 5, 4, 3 };
            Settings.LogsHS180 = new[] { 9, 8, 7 };
            GameHost.AtMenu(h =>
            {
                h.TapItem("Options");
                h.TapItem("Game Options");
                Assert.Equal("Difficulty: Easy", h.Labels[0]);
                Assert.Equal("1 Minute", h.LabelsOn(6)[1]);
                h.TapItem("Difficulty");
                Assert.Equal("Difficulty: Medium", h.Labels[0]);
                Assert.Equal(2, Settings.Difficulty);
                Assert.Equal("Get 1200 on 30sec Game", h.LabelsOn(6)[1]);
                h.TapItem("Difficulty");
                Assert.Equal("Difficulty: Hard", h.Labels[0]);
                Assert.Equal("Get 3000 on 1min Game", h.LabelsOn(6)[2]);
                h.TapItem("Difficulty");
                Assert.Equal("Difficulty: Easy", h.Labels[0]);
                // Three taps go Easy, Medium, Hard and back to Easy, so the stored value is again
                // "1".
                Assert.Equal("1", Stored("Difficulty"));
                h.TapItem("Reset All Scores");
                foreach (int[] table in new[] { Settings.TargetsHS30, Settings.TargetsHS60, Settings.TargetsHS180,
                    Settings.TargetsDownHS30, Settings.TargetsDownHS60, Settings.TargetsDownHS180,
                    Settings.LogsHS30, Settings.LogsHS60, Settings.LogsHS180 })
                    Assert.Equal(new[] { 0, 0, 0 }, table);
                // With every table zeroed, Easy asks 600 on the 30-second game.
                Assert.Equal("Get 600 on 30sec Game", h.LabelsOn(6)[1]);
                h.Frames(6);
            });
        }

        [Fact]
        public void TimePageUnlocksAboveTheDifficultyScaledScore()
        {
            // At Medium, 1200 on the 30-second game is not enough (the label keeps "Get 1200"),
            // yet 2001 on the minute game still unlocks 3 Minutes: each length is checked only
            // against the best of the length before it, and the score must be above the target.
            Settings.Difficulty = 2;
            Settings.TargetsHS30 = new[] { 1200, 0, 0 };
            Settings.TargetsHS60 = new[] { 2001, 0, 0 };
            GameHost.AtMenu(h =>
            {
                h.TapItem("New Game");
                h.TapItem("Target Shootin' Lite");
                Assert.Equal(new[] { "30 Seconds", "Get 1200 on 30sec Game", "3 Minutes", "How To Play...", "Back" }, h.Labels);
                // Tapping a locked entry starts nothing: the state stays Menu.
                h.TapItem("Get 1200");
                Assert.Equal("Menu", h.State);
                h.TapItem("3 Minutes");
                Assert.Equal(180, h.Game.NumSeconds);
                Assert.Equal("StartGame", h.State);
            });
            // 1201 now unlocks 1 Minute, while exactly 2000 leaves 3 Minutes locked.
            Settings.TargetsHS30 = new[] { 1201, 0, 0 };
            Settings.TargetsHS60 = new[] { 2000, 0, 0 };
            GameHost.AtMenu(h =>
            {
                h.TapItem("New Game");
                h.TapItem("Target Shootin' Lite");
                Assert.Equal(new[] { "30 Seconds", "1 Minute", "Get 2000 on 1min Game" }, h.Labels.GetRange(0, 3));
                h.TapItem("1 Minute");
                Assert.Equal(60, h.Game.NumSeconds);
            });
        }

        [Fact]
        public void HowToPlayShowsTheTutorialUntilATap()
        {
            GameHost.AtMenu(h =>
            {
                h.TapItem("New Game");
                h.TapItem("Target Shootin' Lite");
                h.TapItem("How To Play");
                Assert.Equal("Tutorial", h.State);
                h.Tap(240, 320);
                Assert.Equal("Menu", h.State);
                Assert.Equal(6, h.PageNumber);
            });
        }

        [Fact]
        public void RoundScoresHitsByMultiplierAndEndsOnTheScoreMenu()
        {
            // Cleared so that the score table after the round is expected as [score, 0, 0].
            Settings.TargetsHS30 = new[] { 0, 0, 0 };
            GameHost.AtMenu(h =>
            {
                h.StartRound();
                Assert.Equal("Game", h.State);
                // Outside the outer ring of the 0.8 target (51.2 px) is a miss, not a hit.
                TargetActor first = h.Targets[0];
                h.Tap(PhysiVals.toPixels(first.Body.Position.X) + 56, PhysiVals.toPixels(first.Body.Position.Y));
                Assert.True(first.Active);
                Assert.Equal(0, h.Game.GetScore());
                h.TapAt(h.Targets[0]);
                // 8 after the first hit and 16 after the second, with _multiplier then 3, fit a
                // base of 8 times a multiplier that rises by one per hit.
                Assert.Equal(8, h.Game.GetScore());
                h.Frames(2);
                h.TapAt(h.Targets[0]);
                Assert.Equal(8 + 16, h.Game.GetScore());
                Assert.Equal(3, GameHost.Get(h.Game, "_multiplier"));
                // This tap is a miss that puts _multiplier back to 1.
                h.Tap(240, 40);
                Assert.Equal(1, GameHost.Get(h.Game, "_multiplier"));
                h.Frames(1);
                h.FinishRound();
                int score = h.Game.GetScore();
                // The score menu lists the round's score and the table, where it now stands first.
                Assert.Equal(new[] { "Score: " + score, "#1: " + score, "#2: 0", "#3: 0" }, h.Labels.GetRange(0, 4));
                Assert.Equal(new[] { score, 0, 0 }, Settings.TargetsHS30);
            });
        }

        [Fact]
        public void KeyPausesTheRoundAndTheCountdown()
        {
            GameHost.AtMenu(h =>
            {
                h.StartRound();
                // The countdown timer is read by its private name so that the test can see that
                // pausing stops it and resuming starts it again.
                System.Windows.Forms.Timer countdown = (System.Windows.Forms.Timer)GameHost.Get(h.Game, "_gameTimer");
                h.Key(); h.Frames(1);
                Assert.Equal("Pause", h.State);
                Assert.False(countdown.Enabled);
                h.TapItem("Resume"); h.Frames(1);
                Assert.Equal("Game", h.State);
                Assert.True(countdown.Enabled);
                h.Key(); h.Frames(1);
                // Set while paused, to show that the options reached from the pause menu reset the
                // tables as well.
                Settings.TargetsHS30 = new[] { 5, 0, 0 };
                h.TapItem("Options");
                h.TapItem("Game Options");
                h.TapItem("Reset All Scores");
                Assert.Equal(new[] { 0, 0, 0 }, Settings.TargetsHS30);
                h.TapItem("Back");
                h.TapItem("Back");
                // Leaving through Main Menu must clear the round's drawn actors and show the main
                // menu labels.
                h.TapItem("Main Menu"); h.Frames(1);
                Assert.Equal("Menu", h.State);
                Assert.Empty(h.Game.drawnActors);
                Assert.Equal("New Game", h.Labels[0]);
            });
        }

        [Fact]
        public void ScoreMenuTriesAgainAtTheSameLengthOrReturns()
        {
            GameHost.AtMenu(h =>
            {
                h.StartRound();
                h.FinishRound();
                // Try Again must make a new GameClass of the same 30-second length; ToRound then
                // plays it through to a second score menu.
                GameClass first = h.Game;
                h.TapItem("Try Again");
                Assert.Equal("StartGame", h.State);
                Assert.NotSame(first, h.Game);
                Assert.Equal(30, h.Game.NumSeconds);
                h.ToRound();
                h.FinishRound();
                h.TapItem("Return"); h.Frames(1);
                Assert.Equal("Menu", h.State);
                Assert.Equal("New Game", h.Labels[0]);
            });
        }

        [Fact]
        public void CreditsRunUntilATapThenTheOtherPageShows()
        {
            GameHost.AtMenu(h =>
            {
                h.TapItem("Other");
                // After 30 frames the credits are still running; only the tap ends them, and it
                // leads back to page 7.
                h.TapItem("Credits"); h.Frames(30);
                Assert.Equal("Credits", h.State);
                h.Tap(240, 320); h.Frames(1);
                Assert.Equal("Menu", h.State);
                Assert.Equal(7, h.PageNumber);
            });
        }

        [Fact]
        public void HighScoresShowsTheBestAndSavesASnapshot()
        {
            Settings.TargetsHS30 = new[] { 123, 0, 0 };
            Settings.TargetsHS60 = new[] { 456, 0, 0 };
            // Only the first entry of each table is shown, so the 1 in TargetsHS180 does not
            // appear.
            Settings.TargetsHS180 = new[] { 789, 1, 0 };
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "WSGLScore.jpg");
            // One second earlier than now, so that a write time of coarse resolution still counts
            // as new.
            DateTime start = DateTime.Now.AddSeconds(-1);
            GameHost.AtMenu(h =>
            {
                h.TapItem("Other");
                h.TapItem("High Scores"); h.Frames(1);
                Assert.Equal("HighScores", h.State);
                List<Actor> shown = (List<Actor>)GameHost.Get(GameHost.Get(h.Form, "highScores"), "drawnActors");
                List<string> texts = shown.FindAll(a => a is TextActor).ConvertAll(a => (string)GameHost.Get(a, "_text"));
                Assert.Equal(new[] { "30Sec: 123", "60Sec: 456", "180Sec: 789" }, texts);
                // After this tap and three frames, the snapshot file must have been written since
                // the test began; the tap at y 578 then leads back to page 7.
                h.Tap(52, 478); h.Frames(3);
                Assert.True(File.GetLastWriteTime(file) >= start);
                h.Tap(52, 578); h.Frames(1);
                Assert.Equal("Menu", h.State);
                Assert.Equal(7, h.PageNumber);
            });
        }

        [Fact]
        public void QuitEndsTheApplication()
        {
            GameHost.AtMenu(h =>
            {
                // DoEvents lets the pending messages run so that the form has closed before
                // OpenForms is checked.
                h.TapItem("Quit");
                Application.DoEvents();
                Assert.Empty(Application.OpenForms);
            });
        }
    }
}
