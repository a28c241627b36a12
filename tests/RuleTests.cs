/*
 * Checks the game's scoring, timing, sound, settings and text rules, mostly inside GameHost.Run,
 * whose host argument can step frames. Private state is read by reflection where no public member
 * shows it: a target's shot list through GameHost.Get and the Settings m_settings collection.
 * Settings is static and shared, so the high-score and settings tests overwrite it, and each test
 * sets up the values it depends on.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using FarseerGames.FarseerPhysics.Mathematics;
using ShootinGallery;
using Xunit;

namespace Shootin.Tests
{
    /// <summary>
    /// The rules that the jobs rest on, each inside a running Form1, since they draw and use its
    /// physics world.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void SetHighScoreKeepsTheBestThreeInOrderAndTiesGoBelow()
        {
            GameHost.Run(h =>
            {
                // Each case is {points scored, expected table}; from 50,30,10, a score of 40 gives
                // 50,40,30, 60 gives 60,50,30, and ties go below, so 30 gives 50,30,30 and 10
                // drops off, leaving 50,30,10.
                int[][] cases = { new[] { 40, 50, 40, 30 }, new[] { 60, 60, 50, 30 }, new[] { 30, 50, 30, 30 }, new[] { 10, 50, 30, 10 } };
                foreach (int[] c in cases)
                {
                    // The table is reset on each pass because SetHighScore writes back into
                    // Settings.TargetsHS30, so otherwise each case would start from the one
                    // before.
                    Settings.TargetsHS30 = new[] { 50, 30, 10 };
                    TargetsDemoGame game = new TargetsDemoGame(30);
                    game.AddPoints(c[0]);
                    game.SetHighScore();
                    Assert.Equal(new[] { c[1], c[2], c[3] }, Settings.TargetsHS30);
                }
            });
        }

        [Fact]
        public void AnUnknownRoundLengthHasNoSecondsAndNoTable()
        {
            GameHost.Run(h =>
            {
                TargetsDemoGame game = new TargetsDemoGame();
                // 45 is not a supported round length, so NumSeconds and both HighScores accessors
                // throw a plain Exception, which Assert.Throws matches exactly.
                game.SetTimer(45);
                Assert.Throws<Exception>(() => game.NumSeconds);
                Assert.Throws<Exception>(() => game.HighScores);
                Assert.Throws<Exception>(() => game.HighScores = new[] { 1, 2, 3 });
                // 180 is a known length, so the same game recovers once the timer is set to it.
                game.SetTimer(180);
                Assert.Equal(180, game.NumSeconds);
            });
        }

        [Fact]
        public void TargetRingsScoreByDistanceFromTheCentre()
        {
            GameHost.Run(h =>
            {
                h.Frames(1);
                List<int> points = new List<int>();
                TargetActor target = new TargetActor(p => points.Add(p));
                // The target sits at pixel (240, 320); the clicks below land at distances 0, 20,
                // 40, 50 and 70 pixels from it.
                target.setTargetActor(PhysiVals.toMeters(new Vector2(240, 320)), 1f, Vector2.Zero, true, false);
                uint[] colours = { target.Click(240, 320), target.Click(260, 320), target.Click(240, 280),
                    target.Click(290, 320), target.Click(240, 390) };
                // Each ring reports its points through the callback and returns its colour; the
                // miss still adds a 0 to the list but returns colour 0.
                Assert.Equal(new[] { 8, 4, 2, 1, 0 }, points);
                Assert.Equal(new uint[] { 0xFFFCE94F, 0xFFEF2929, 0xFF729FCF, 0xFF2E3436, 0 }, colours);
                // Shots are kept in meters, so the second one converts back to its click point,
                // (260, 320).
                List<Actor> shots = (List<Actor>)GameHost.Get(target, "_shots");
                Assert.Equal(new Vector2(260, 320), PhysiVals.toPixels(shots[1].Body.Position));
                // An inactive target returns 0 and calls no callback, so the list stays at five
                // entries.
                target.Active = false;
                Assert.Equal(0u, target.Click(240, 320));
                Assert.Equal(5, points.Count);
            });
        }

        [Fact]
        public void TwoHitsMaking144BringTwoBonusTargetsInTheLastTenSeconds()
        {
            GameHost.Run(h =>
            {
                // A five-second round lies wholly within the last ten seconds, so any qualifying
                // hits count for the bonus.
                TargetsGame game = new TargetsGame(5);
                game.StartGame();
                // Taps on the wall raise the multiplier to 9, so each bullseye scores 72.
                for (int i = 0; i < 8; i++) game.Click(10, 320);
                // Two bullseyes at 72 make 144; an Update comes before each click at (240, 700).
                for (int i = 0; i < 2; i++)
                {
                    game.Update();
                    game.Click(240, 700);
                }
                // One more Update lets the bonus targets join drawnActors before they are counted.
                game.Update();
                Assert.Equal(2, game.drawnActors.FindAll(a => a is TargetActor && ((TargetActor)a).IsBonus).Count);
                game.Close();
            });
        }

        [Fact]
        public void ALogAddedDuringTheRoundScoresWhenItDropsOff()
        {
            GameHost.Run(h =>
            {
                LogsGame game = new LogsGame(30);
                game.StartGame();
                // Deactivating the first log and running two Updates makes the game add a fresh
                // log during the round.
                game.drawnActors.Find(a => a is LogActor).Active = false;
                game.Update();
                game.Update();
                LogActor log = (LogActor)game.drawnActors.Find(a => a is LogActor);
                // Moving the new log 60 pixels below the bottom edge makes the next Update treat
                // it as dropped off, which is worth one point.
                log.Body.Position = PhysiVals.toMeters(new Vector2(240, Form1.HEIGHT + 60));
                game.Update();
                Assert.Equal(1, game.GetScore());
                game.Close();
            });
        }

        [Fact]
        public void ClearingSoundsWithoutTheMusicLibraryStillDeletesTheClips()
        {
            string dir = Path.Combine(Path.GetTempPath(), "shootin-sounds");
            Directory.CreateDirectory(dir);
            // An empty .mp3 is enough, since only its deletion is checked.
            File.WriteAllText(Path.Combine(dir, "clip.mp3"), "");
            Sound.StartupPath = dir;
            // TestMusic runs before ClearSounds so the clearing happens in whatever music state
            // that check leaves.
            Sound.TestMusic();
            Sound.ClearSounds();
            Assert.Empty(Directory.GetFiles(dir, "*.mp3"));
        }

        [Fact]
        public void SettingsGiveDefaultsAndComeBackFromTheFile()
        {
            // Clearing the private static collection makes every getter fall back to its default.
            NameValueCollection stored = (NameValueCollection)typeof(Settings)
                .GetField("m_settings", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            stored.Clear();
            Assert.False(Settings.MusicOn);
            Assert.False(Settings.SoundOn);
            Assert.True(Settings.BGEnabled);
            Assert.True(Settings.ParticlesEnabled);
            Assert.False(Settings.FPSEnabled);
            Assert.Equal(2, Settings.Difficulty);
            Assert.Equal(new[] { 0, 0, 0 }, Settings.TargetsHS60);

            Settings.Difficulty = 3;
            Settings.TargetsHS180 = new[] { 30, 20, 10 };
            Settings.FPSEnabled = true;
            // Rerunning the static constructor reloads what the setters stored; BGEnabled, never
            // set, keeps its default of true.
            typeof(Settings).TypeInitializer.Invoke(null, null);
            Assert.Equal(3, Settings.Difficulty);
            Assert.Equal(new[] { 30, 20, 10 }, Settings.TargetsHS180);
            Assert.True(Settings.FPSEnabled);
            Assert.True(Settings.BGEnabled);
            // FPSEnabled is turned back off so the stored file does not keep it on.
            Settings.FPSEnabled = false;
        }

        [Fact]
        public void TextIsSizedFromItsGlyphsAndJustifiedAboutItsPosition()
        {
            GameHost.Run(h =>
            {
                // The glyph table starts at the space character, hence the offset of 32.
                float a = PhysiVals.chars['A' - 32].Width, b = PhysiVals.chars['B' - 32].Width;
                TextActor centred = new TextActor(new Vector2(240, 320), "AB\nA", 0.5f);
                float line = centred.TextSize.Y / 2;
                // The width is the widest line, A plus a one-pixel gap plus B, times the 0.5
                // scale; with two lines the height is twice one line.
                Assert.Equal((a + 1 + b) * 0.5f, centred.TextSize.X, 3);
                Assert.Equal(line, new TextActor(new Vector2(0, 0), "A", 0.5f).TextSize.Y, 3);
                // Centred text is offset by half its width and half its height.
                Assert.Equal(new Vector2(-centred.TextSize.X / 2, -line), centred.getCostume()._textOffset);

                TextActor left = new TextActor(new Vector2(112, 300), "AB", 1f, TextActor.HJustified.Left);
                Assert.Equal(new Vector2(0, -line), left.getCostume()._textOffset);
                TextActor right = new TextActor(new Vector2(480, 640), "AB", 1f, TextActor.HJustified.Right, TextActor.VJustified.Bottom);
                // Right and bottom justification at scale 1 shift by the full width and the full
                // one-line height, which is twice the half-scale line.
                Assert.Equal(new Vector2(-(a + 1 + b), -2 * line), right.getCostume()._textOffset);
                // SetText recomputes the offset from the new text's width.
                right.SetText("A");
                Assert.Equal(new Vector2(-a, -2 * line), right.getCostume()._textOffset);

                // updateNow places the costume at the actor's pixel position.
                right.updateNow();
                Assert.Equal(480f, right.getCostume().X);
                Assert.Equal(640f, right.getCostume().Y);
            });
        }

        [Fact]
        public void MovingTextRisesThenGoesInactive()
        {
            GameHost.Run(h =>
            {
                TextActor text = new TextActor(new Vector2(240, 320), "+8", 1f);
                // A rise of 20 pixels over 10 updates leaves the text just above 300 after nine
                // updates; the tenth reaches 300 exactly and deactivates it.
                text.StartMove(-20, 10);
                for (int i = 0; i < 9; i++) text.updateNow();
                Assert.True(text.Active);
                Assert.InRange(PhysiVals.toPixels(text.Body.Position.Y), 300f, 305f);
                text.updateNow();
                Assert.False(text.Active);
                Assert.Equal(300f, PhysiVals.toPixels(text.Body.Position.Y), 3);
            });
        }
    }
}
