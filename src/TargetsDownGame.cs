/*
 * Runs the falling-targets round between two static side walls. A click that hits a target scores
 * its points times a multiplier, which grows with each hit and resets on an empty click. Certain
 * pairs of hits spawn bonus targets. Update tops up targets while time remains and retires those
 * that fall off screen. It sets Done once time is up and no target is left, and high scores are
 * kept per round length in Settings.
 */
using System;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using OpenGLES;
using System.Windows.Forms;

namespace ShootinGallery {
	class TargetsDownGame : GameClass {
		ArbitraryStaticActor leftWall;
		ArbitraryStaticActor rightWall;
		bool _bonusTarget = false;
		int _lastTargetPoints = 0; //holds the points of the last *wasn't_active target, incase of a bonus games


		public TargetsDownGame(int sec)
			: base() {
			base.SetTimer(sec);
		}
		/// <summary>
		/// This keeps the base 60-second count with hsMode at -1, so NumSeconds and HighScores
		/// throw for such a game.
		/// </summary>
		public TargetsDownGame()
			: base() {
			//will set the timer on its own, (taking default of 60 seconds)
			
		}
		private void makeWalls() {
			leftWall = new ArbitraryStaticActor();
			leftWall.setArbitraryStaticActorBox(new Vector2(10, 220), 20, 740, true, 0);
			rightWall = new ArbitraryStaticActor();
			rightWall.setArbitraryStaticActorBox(new Vector2(470, 220), 20, 740, true, 0);
		}

		public override void StartGame() {
			ArtActor artActor = new ArtActor();
			artActor.setMenuActor(new Vector2(240, 31));
			artActor.order = 10;
			drawnActors.Add(artActor);
			makeWalls();
		}
		public override void Update() {
			base.Update();
			// Once time runs out, the round waits for every remaining target, bonus ones included,
			// to be removed before finishing.
			if (secondsLeft <= 0) {
				if (drawnActors.FindAll(delegate(Actor a) { if (a is TargetActor)return true; return false; }).Count == 0) {
					Done = true;
					return;
				}
			}
			//Adding a target
			if (secondsLeft > 0) {
				// At most one regular target is added per Update, refilling the count to two. Each
				// starts at x 240, 80 pixels above the top, with a horizontal speed from -20 to
				// 19.
				if (drawnActors.FindAll(delegate(Actor a) { return a is TargetActor && !((TargetActor)a).IsBonus; }).Count < 2) {
					TargetActor t = new TargetActor(new Actor.addPointsDelegate(AddPoints));
					t.setTargetActor(PhysiVals.toMeters(new Vector2(240, -80)), 1f, new Vector2(PhysiVals.rand.Next(0, 40) - 20, 0), false, false);
					drawnActors.Add(t);
				}
				if (_bonusTarget) {
					_bonusTarget = false;
					TargetActor t = new TargetActor(new Actor.addPointsDelegate(AddPoints));
					t.IsBonus = true;
					t.setTargetActor(PhysiVals.toMeters(new Vector2(240, -110)), 1.3f, new Vector2(PhysiVals.rand.Next(0, 40) - 20, 0), false, false);
					drawnActors.Add(t);

					// The count includes the bonus target just added, so a second one appears only
					// when no other bonus target was on screen.
					if (secondsLeft <= 10) {
						if (drawnActors.FindAll(delegate(Actor a) { return a is TargetActor && ((TargetActor)a).IsBonus; }).Count < 2) {
							t = new TargetActor(new Actor.addPointsDelegate(AddPoints));
							t.IsBonus = true;
							t.setTargetActor(PhysiVals.toMeters(new Vector2(240, -150)), 1.3f, new Vector2(PhysiVals.rand.Next(0, 40) - 20, 0), false, false);
							drawnActors.Add(t);
						}
					}
				}
			}
			for (int i = 0; i < drawnActors.Count; i++) {
				if (drawnActors[i] is TargetActor) {
					TargetActor target = drawnActors[i] as TargetActor;
					// 700 pixels is past the bottom of the 640-pixel-tall view, so targets that
					// fall out of sight are retired here.
					if (PhysiVals.toPixels(target.Body.Position.Y) > 700) {
						target.Active = false;
					}
				}
				if (!drawnActors[i].Active) {
					drawnActors[i].RemoveFromGame();
					drawnActors.RemoveAt(i);
					i--;
				}
			}
			drawnActors.Sort(delegate(Actor a1, Actor a2) { return a1.order - a2.order; });
			foreach (Actor a in drawnActors) {
				if (a.Active)
					a.updateNow();
			}
			PointsText.updateNow();
			SecondsText.updateNow();
			MultiplierText.updateNow();
		}

		public override void Click(int x, int y) {
			Geom geom = PhysiVals.World.Collide(PhysiVals.toMeters(x), PhysiVals.toMeters(y));
			if (geom != null) {
				if (geom.Tag is TargetActor) {
					TargetActor target = (TargetActor)geom.Tag;
					// A colour of 0 counts as a miss. The target is still deactivated, and the
					// early return leaves the multiplier and its text unchanged.
					uint col = target.Click(x, y);
					target.Active = false;
					if (col == 0) //didn't click on target, dude
						return;
					TextActor pointsText = new TextActor(PhysiVals.toPixels(target.Body.Position),
						"+" + (target.LastPoints * _multiplier).ToString(), 1.0f);
					pointsText.StartMove(-20, 10);
					drawnActors.Add(pointsText);
					if (Settings.ParticlesEnabled) {
						ParticleActor ps = new ParticleActor();
						ps.InitBigExplode(PhysiVals.toPixels(target.Body.Position), PhysiVals.toPixels(target.Body.LinearVelocity), col);
						drawnActors.Add(ps);
					}

					// Two consecutive scoring hits whose shown points sum to 144, for example 48
					// then 96, arm one bonus target for the next Update.
					if (_lastTargetPoints + (target.LastPoints * _multiplier) == 144)
						_bonusTarget = true;
					_lastTargetPoints = (target.LastPoints * _multiplier);
				}
				// Any geometry under the click, not only a target, raises the multiplier by one up
				// to 9. Only an empty spot resets it to 1.
				if (++_multiplier > 9)
					_multiplier = 9;
			}
			else {
				_multiplier = 1;
				Sounds.BeepBoopBoop();
			}
			MultiplierText = new TextActor(new Vector2(467, 32), _multiplier.ToString(),
				.7f, TextActor.HJustified.Right);
		}

		public override int GetScore() {
			return _points;
		}

		public override int[] HighScores {
			get {
				if (hsMode == 0)
					return Settings.TargetsDownHS30;
				else if (hsMode == 1)
					return Settings.TargetsDownHS60;
				else if (hsMode == 2)
					return Settings.TargetsDownHS180;
				else
					throw new Exception("High Score table for " + hsMode + " not found!");
			}
			set {
				if (hsMode == 0)
					Settings.TargetsDownHS30 = value;
				else if (hsMode == 1)
					Settings.TargetsDownHS60 = value;
				else if (hsMode == 2)
					Settings.TargetsDownHS180 = value;
				else
					throw new Exception("High Score table for " + hsMode + " not found(writing)!");
			}

		}

		public override void Close() {
			base.Close();
			// The i--, i++ step keeps i at 0 and removes the first actor until none remain. The
			// walls are not in drawnActors, so they are removed separately.
			for (int i = 0; i < drawnActors.Count; i--, i++) {
				drawnActors[i].RemoveFromGame();
				drawnActors.RemoveAt(i);
			}
			leftWall.RemoveFromGame();
			rightWall.RemoveFromGame();
		}

		public override void AddPoints(int pts) {
			_points += pts * _multiplier;
			PointsText = new TextActor(new Vector2(110, 32), _points.ToString(),
				.7f, TextActor.HJustified.Right);
		}
	}
}
