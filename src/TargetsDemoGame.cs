/*
 * Runs a timed target-shooting mode on top of GameClass. Targets appear at random still positions,
 * and taps score points times a combo multiplier; two consecutive scores totaling 144 summon a
 * bonus target that falls in from above. Update runs each frame to spawn, cull, sort and draw
 * actors, while Click handles hits and misses and sets the bonus flag that the next Update
 * consumes. The game ends once time is up and no targets remain, and Close tears down every actor
 * and both walls.
 */
using System;

namespace ShootinGallery
{
    class TargetsDemoGame : GameClass
    {
        ArbitraryStaticActor leftWall;
        ArbitraryStaticActor rightWall;

        private void makeWalls()
        {
            leftWall = new ArbitraryStaticActor();
            // Side walls are 20 wide and 680 tall, centered at y 320, at x 10 and 470.
            leftWall.setArbitraryStaticActorBox(new FarseerGames.FarseerPhysics.Mathematics.Vector2(10, 320), 20, 680, true, 0);
            rightWall = new ArbitraryStaticActor();
            rightWall.setArbitraryStaticActorBox(new FarseerGames.FarseerPhysics.Mathematics.Vector2(470, 320), 20, 680, true, 0);

        }

        public TargetsDemoGame(int sec)
            : this()
        {
            this.SetTimer(sec);
        }
        public TargetsDemoGame()
            : base()
        {
        }

        public override void StartGame()
        {
            ArtActor menuActor = new ArtActor();
            menuActor.setMenuActor(new FarseerGames.FarseerPhysics.Mathematics.Vector2(240, 31));
            menuActor.order = 10;
            // order 10 sorts the menu art after lower-order actors, so it draws over them.
            drawnActors.Add(menuActor);

            makeWalls();
        }
		bool _bonusTarget = false;
        int _lastTargetPoints = 0;
        public override void Update()
        {
            base.Update();
            if (secondsLeft <= 0)
            {
                // Targets left when time runs out still finish; Done is set only once none remain.
                if (!drawnActors.Exists((Actor a) => { if (a is TargetActor) return true; else return false; }))
                {
                    Done = true;
                    return;
                }
            }
			if (secondsLeft > 0)
			{
                // Keeps one regular target on screen at x in [128, 352) and y in [128, 512)
                // pixels, since Next excludes its upper bound.
                if (drawnActors.FindAll((Actor a) => 
                {
                    return a is TargetActor && !(a as TargetActor).IsBonus;
                }).Count < 1)
				{
                    TargetActor actor = new TargetActor(AddPoints);
                    actor.setTargetActor(PhysiVals.toMeters(new FarseerGames.FarseerPhysics.Mathematics.Vector2(PhysiVals.rand.Next(128, 32 * 11), PhysiVals.rand.Next(128, 32 * 16))),
                        0.8f,
                        new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0), true, false);
                    drawnActors.Add(actor);
				}
				
				// Set by Click and cleared here, so one qualifying hit spawns one bonus.
				if(_bonusTarget)
				{
					_bonusTarget = false;
                    TargetActor target = new TargetActor(AddPoints);
                    // The bonus starts at y -100, above the screen, at a random x in [80, 400).
                    target.setTargetActor(PhysiVals.toMeters(new FarseerGames.FarseerPhysics.Mathematics.Vector2(PhysiVals.rand.Next(80, 400), -100)),
                        1f,
                        new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0));
                    target.IsBonus = true;
                    drawnActors.Add(target);

                    if (secondsLeft <= 10)
                    {
                        // The count includes the bonus just added, so a second one appears only
                        // when that bonus is alone, giving at most two in the last 10 seconds.
                        if (drawnActors.FindAll((Actor a) =>
                        {
                            return a is TargetActor && (a as TargetActor).IsBonus;
                        }).Count < 2)
                        {
                            target = new TargetActor(AddPoints);
                            target.setTargetActor(PhysiVals.toMeters(new FarseerGames.FarseerPhysics.Mathematics.Vector2(PhysiVals.rand.Next(80, 400), -100)),
                                1.3f,
                                new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0));
                            target.IsBonus = true;
                            drawnActors.Add(target);
                        }
                    }
				}
			}
            for (int i = 0; i < drawnActors.Count; i++)
            {
                if (drawnActors[i] is TargetActor)
                {
                    TargetActor targetA = (drawnActors[i] as TargetActor);
                    // Targets below 700 pixels are marked inactive and removed by the check below
                    // in the same pass.
                    if (PhysiVals.toPixels(targetA.Body.Position.Y) > 700)
                    {
                        targetA.Active = false;
                    }
                }
                if (!drawnActors[i].Active)
                {
                    drawnActors[i].RemoveFromGame();
                    drawnActors.RemoveAt(i);
                    // Step back so the element that shifted into slot i is not skipped.
                    i--;
                }
            }

            // Ascending order, so higher-order actors draw later and on top.
            drawnActors.Sort((Actor a1, Actor a2) => { return a1.order - a2.order; });

            foreach (Actor a in drawnActors)
            {
                if (a.Active)
                    a.updateNow();
            }
            PointsText.updateNow();
            SecondsText.updateNow();
            MultiplierText.updateNow();
        }
        public override void Click(int x, int y)
        {
            FarseerGames.FarseerPhysics.Collisions.Geom hitThing =
                PhysiVals.World.Collide(PhysiVals.toMeters(x), PhysiVals.toMeters(y));
            if (hitThing != null)
            {
                if (hitThing.Tag is TargetActor)
                {
                    TargetActor hitTarget = (TargetActor)hitThing.Tag;
                    uint clr = hitTarget.Click(x, y);
                    hitTarget.Active = false;
                    // A zero color leaves early: the target is still removed, but the multiplier
                    // and its text stay unchanged.
                    if (clr == 0)
                        return;
                    TextActor txt = new TextActor(
                        PhysiVals.toPixels(hitTarget.Body.Position),
                        "+" + (hitTarget.LastPoints * _multiplier).ToString(),
                        1f);
                    txt.StartMove(-20, 10);
                    drawnActors.Add(txt);
                    if(Settings.ParticlesEnabled)
                    {
                        ParticleActor pa = new ParticleActor();
                        pa.InitBigExplode(
                            PhysiVals.toPixels(hitTarget.Body.Position),
                            PhysiVals.toPixels(hitTarget.Body.LinearVelocity), clr);
                        drawnActors.Add(pa);
                    }
                    // Compares this hit's scaled points plus the previous hit's with 144, e.g. 64
                    // then 80 arms the bonus.
                    if (_lastTargetPoints + (hitTarget.LastPoints * _multiplier) == 144)
                        _bonusTarget = true;
                    _lastTargetPoints = hitTarget.LastPoints * _multiplier;
                }
                // Any geometry counts as a hit for the multiplier, even one not tagged as a
                // target; the multiplier caps at 9.
                if (++_multiplier > 9)
                    _multiplier = 9;
            }
            else
            {
                // Tapping empty space resets the combo.
                _multiplier = 1;
                Sounds.BeepBoopBoop();
            }
            MultiplierText = new TextActor(
                new FarseerGames.FarseerPhysics.Mathematics.Vector2(467, 32), 
                _multiplier.ToString(), 0.7f, TextActor.HJustified.Right);
        }

        public override int GetScore()
        {
            return _points;
        }

        public override int[] HighScores
        {
            get
            {
                // hsMode 0, 1 and 2 select the three stored tables; any other value throws.
                if (hsMode == 0)
                    return Settings.TargetsHS30;
                if (hsMode == 1)
                    return Settings.TargetsHS60;
                if (hsMode == 2)
                    return Settings.TargetsHS180;
                throw new Exception("High Score table for " + hsMode.ToString() + " not found!");
            }
            set
            {
                if (hsMode == 0)
                    Settings.TargetsHS30 = value;
                else if (hsMode == 1)
                    Settings.TargetsHS60 = value;
                else if (hsMode == 2)
                    Settings.TargetsHS180 = value;
                else
                    throw new Exception("High Score table for " + hsMode.ToString() + " not found(writing)!");
            }
        }
        public override void Close()
        {
            base.Close();
            // The i--, i++ step leaves i at 0, so each pass removes the first actor until the list
            // is empty.
            for (int i = 0; i < drawnActors.Count; i-- , i++)
            {
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }
            leftWall.RemoveFromGame();
            rightWall.RemoveFromGame();
        }
        public override void AddPoints(int pts)
        {
            // Points scale by the multiplier current at the call, e.g. 10 points at multiplier 3
            // add 30; the score text is rebuilt at x 110.
            _points += pts * _multiplier;
            PointsText = new TextActor(
                new FarseerGames.FarseerPhysics.Mathematics.Vector2(110, 32), 
                _points.ToString(), 0.7f, TextActor.HJustified.Right);
        }
    }
}
