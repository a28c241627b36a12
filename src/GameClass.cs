/*
 * Runs the shared part of a timed round. The constructor saves the world gravity, builds the three
 * HUD text actors and starts a one-second Windows Forms timer. Each tick counts secondsLeft down
 * to zero and rebuilds the seconds text. Subclasses supply play through StartGame, Update, Click
 * and AddPoints, and pick their score table from hsMode, which SetTimer derives from the round
 * length. Close must be called to dispose the timer and put the saved gravity back.
 */
using System;

using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Mathematics;
using System.Windows.Forms;

namespace ShootinGallery {
	abstract class GameClass {
		protected Timer _gameTimer = new Timer();
		protected TextActor PointsText;
		protected TextActor SecondsText;
		protected TextActor MultiplierText;
		protected int _multiplier = 1;
		protected int _points = 0;
		protected int secondsLeft = 60;
		bool _done = false;
		Vector2 _oldGravity = PhysiVals.toMeters(new Vector2(0, 300));
		protected int hsMode = -1; // 0=30, 1=60, 2=180

		/// <summary>
		/// The timer is enabled here, so the countdown runs from construction rather than from
		/// StartGame.
		/// </summary>
		public GameClass() {
			drawnActors = new List<Actor>();
			_oldGravity = PhysiVals.World.Gravity;
			//1sec
			_gameTimer.Interval = 1000;
			_gameTimer.Tick += new EventHandler(_gameTimer_Tick);
			_gameTimer.Enabled = true;
			PointsText = new TextActor(new Vector2(110, 32), _points.ToString(),
				.7f, TextActor.HJustified.Right);
			SecondsText = new TextActor(new Vector2(288, 32), secondsLeft.ToString(),
				.7f, TextActor.HJustified.Right);
			MultiplierText = new TextActor(new Vector2(467, 32), _multiplier.ToString(),
				.7f, TextActor.HJustified.Right);
		}

		//	Start the game
		public abstract void StartGame();


		public virtual void Update() {
		}

		public virtual void Close() {
			_gameTimer.Dispose();
			PhysiVals.World.Gravity = _oldGravity;
		}


		public abstract void Click(int x, int y);
		public abstract int GetScore();

		/// <summary>
		/// Only 30, 60 and 180 set hsMode, and any other length keeps the earlier mode. If SetTimer
		/// was never called that mode is -1, and then NumSeconds throws.
		/// </summary>
		public void SetTimer(int sec) {
			secondsLeft = sec;
			if (sec == 30)
				hsMode = 0;
			else if (sec == 60)
				hsMode = 1;
			else if (sec == 180)
				hsMode = 2;
			SecondsText = new TextActor(new Vector2(288, 32), secondsLeft.ToString(),
				.7f, TextActor.HJustified.Right);

		}

		public int HSMode {
			get { return hsMode; }
		}

		public abstract int[] HighScores { get; set; }

		public int NumSeconds {
			get {
				if (hsMode == 0) return 30;
				else if (hsMode == 1) return 60;
				else if (hsMode == 2) return 180;
				else throw new Exception("HSMode returning bad value");
			}
		}


		public bool Done {
			get { return _done; }
			set { _done = value; }
		}
		/// <summary>
		/// Inserts _points into the descending top-three table and shifts lower entries down, so
		/// {50,30,10} with 40 points becomes {50,40,30}. A score equal to an entry does not pass
		/// it, and the array must hold at least three entries.
		/// </summary>
		public virtual void SetHighScore() {
			int[] hs = HighScores;

			if (_points > hs[0]) {
				hs[2] = hs[1];
				hs[1] = hs[0];
				hs[0] = _points;
			}
			else if (_points > hs[1]) {
				hs[2] = hs[1];
				hs[1] = _points;
			}
			else if (_points > hs[2]) {
				hs[2] = _points;
			}

			HighScores = hs;
		}

		protected virtual void _gameTimer_Tick(object sender, EventArgs e) {
			secondsLeft--;
			// The count stops at zero. Pause and Unpause only toggle the timer, Unpause only while
			// time is left, and leave the count as it is.
			if (secondsLeft == 0) {
				_gameTimer.Enabled = false;
			}
			SecondsText = new TextActor(new Vector2(288, 32), secondsLeft.ToString(),
				.7f, TextActor.HJustified.Right);
		}

		public void Pause() {
			_gameTimer.Enabled = false;
		}
		public void Unpause() {
			_gameTimer.Enabled = secondsLeft > 0;
		}



		//This list is used for Actors that are put onto the screen
		public List<Actor> drawnActors;

		public abstract void AddPoints(int pts);
	}
}
