/*
 * Runs a timed target-shooting mode where targets are launched upward from below the screen. Taps
 * score points times a combo multiplier, and two consecutive scores totaling 144 launch a larger
 * bonus target. Walls on both sides and a ceiling keep targets in view until they fall back below
 * 700 pixels. Update spawns, culls, sorts and draws actors each frame, and it ends the game after
 * the timer runs out and the last target is gone. Click handles hits and misses and arms the bonus
 * that the next Update launches.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;


namespace ShootinGallery
{
    class TargetsGame :GameClass
    {
        void makeWalls() {
            leftWall = new ArbitraryStaticActor();
            leftWall.setArbitraryStaticActorBox(new Vector2(10, 320), 20, 680, true, 0);
            rightWall = new ArbitraryStaticActor();
            rightWall.setArbitraryStaticActorBox(new Vector2(470, 320), 20, 680, true, 0);
            ceiling = new ArbitraryStaticActor();
            // The ceiling spans the full 480-pixel width, is 32 tall, and is centered at y 16.
            ceiling.setArbitraryStaticActorBox(new Vector2(240, 16), 480, 32, true, 0);
        }
        public override void StartGame() {
            ArtActor menuActor = new ArtActor();
            menuActor.setMenuActor(new Vector2(240, 31));
            // order 10 sorts the menu art after lower-order actors, so it draws over them.
            menuActor.order = 10;
            this.drawnActors.Add(menuActor);
            makeWalls();
        }
        ArbitraryStaticActor leftWall, rightWall, ceiling;
        private bool _bonusTarget;
        private int _lastTargetPoints;
        public override void Update()
        {
            base.Update();
            if (secondsLeft <= 0)// if there are no targets left game is done
            {
                // Done waits until every remaining target has fallen out or been hit.
                if (!drawnActors.Exists(delegate(Actor t){if (t is TargetActor)return true;return false;}))
                {
                    this.Done = true;
                    return;
                }
            }

            if (secondsLeft > 0)
            {
                // make sure there are at least 2 nonbonusTargets
                
                if (drawnActors.FindAll(delegate(Actor t) { if (t is TargetActor && !((TargetActor)t).IsBonus) return true; return false; }).Count < 2)
                {
                    TargetActor target = new TargetActor(AddPoints);
                    // Launched from x 240, y 700 with x velocity in [-20, 20) and y velocity in
                    // (-35, -20], so it rises.
                    target.setTargetActor(PhysiVals.toMeters(new Vector2(240, 700)), 1, 
                        new Vector2(PhysiVals.rand.Next(0,40)-20, -PhysiVals.rand.Next(20, 35)),false, false);
                    this.drawnActors.Add(target);
                }
                // make a target if they got the bonus (at 144)
                if (_bonusTarget)
                {
                    // Cleared here, so one qualifying hit launches one bonus.
                    _bonusTarget = false;
                    TargetActor target = new TargetActor(AddPoints);
                    // The bonus is larger (1.3) and launched faster upward, with y velocity in
                    // (-35, -30].
                    target.setTargetActor(PhysiVals.toMeters(new Vector2(240, 700)), 1.3f,
                        new Vector2(PhysiVals.rand.Next(0, 40) - 20, -PhysiVals.rand.Next(30, 35)), false, false);
                    target.IsBonus = true;
                    this.drawnActors.Add(target);

                    if (this.secondsLeft <= 10)// There will be two bonuses at the end
                    {
                        // The count includes the bonus just added, so a second one is added only
                        // when that bonus is alone.
                        if (drawnActors.FindAll(delegate(Actor t) { if (t is TargetActor && ((TargetActor)t).IsBonus) return true; return false; }).Count < 2)
                        {
                            target = new TargetActor(AddPoints);
                            target.setTargetActor(PhysiVals.toMeters(new Vector2(240, 700)), 1.3f,
                                new Vector2(PhysiVals.rand.Next(0, 40) - 20, -PhysiVals.rand.Next(30, 35)), false, false);
                            target.IsBonus = true;
                            this.drawnActors.Add(target);
                        }
                    }
                }
            }

            // inactive all targets that are off screen
            for (int i = 0; i < drawnActors.Count; i++)
            {
                if (drawnActors[i] is TargetActor)
                {
                    TargetActor t = drawnActors[i] as TargetActor;
                    // Below 700 pixels the target is marked inactive and removed by the check
                    // below in the same pass.
                    if (PhysiVals.toPixels(t.Body.Position.Y) > 700)
                    {
                        t.Active = false;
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
            // sort the drawnActors:
                drawnActors.Sort(delegate(Actor a1, Actor a2) { return a1.order - a2.order; });
            // Updates run after the sort, so draw order follows the order values, lowest first.
            foreach (Actor act in drawnActors)
            {
                if (act.Active)
                {
                    act.updateNow();
                }
            }
            
            // HUD text draws last, over all actors.
            PointsText.updateNow();
            SecondsText.updateNow();
            MultiplierText.updateNow();
        }
        public override void Click(int x, int y)
        {
            // The tap position is converted to meters to query the physics world.
            Geom g = PhysiVals.World.Collide(PhysiVals.toMeters(x), PhysiVals.toMeters(y));
            if (g != null) // clicked on something!
            {
                if (g.Tag is TargetActor)
                {
                    TargetActor t = (TargetActor)g.Tag;
                    uint color = t.Click(x, y);
                    t.Active = false;
                    // A zero color leaves early: the target is still removed, but the multiplier
                    // and its text stay unchanged.
                    if (color == 0)
                    {
                        return;
                    }
                    
                    
                   // The floating label shows the scaled points at the target's position and is
                   // added as an actor, so Update draws it.
                   TextActor pt = new TextActor(PhysiVals.toPixels(t.Body.Position), "+" + (t.LastPoints*this._multiplier).ToString(), 1.0f);
                    pt.StartMove(-20, 10);
                    this.drawnActors.Add(pt);
                    if (Settings.ParticlesEnabled)
                    {
                        ParticleActor pa = new ParticleActor();
                        pa.InitBigExplode(PhysiVals.toPixels(t.Body.Position), PhysiVals.toPixels(t.Body.LinearVelocity), color);
                        this.drawnActors.Add(pa);
                    }
                    // e.g. 72 followed by 72 sums to 144 and arms the bonus for the next Update.
                    if ((this._lastTargetPoints + t.LastPoints * this._multiplier) == 144)
                        this._bonusTarget = true;
                    this._lastTargetPoints = t.LastPoints * this._multiplier;
                }
                // Any geometry counts as a hit for the multiplier, including the walls and
                // ceiling; it caps at 9.
                if (++this._multiplier > 9)
                {
                    this._multiplier = 9;
                }
            }
            else // missed
            {
                // Tapping empty space resets the combo.
                this._multiplier = 1;
                Sounds.BeepBoopBoop();
            }
            this.MultiplierText = new TextActor(new Vector2(467, 32), _multiplier.ToString(), .7f, TextActor.HJustified.Right);
        }
        public override int GetScore() { return _points; }
        public override int[] HighScores
        {
            get
            {
                // hsMode 0, 1 and 2 select the three stored tables; any other value throws.
                if (hsMode == 0)
                    return Settings.TargetsHS30;
                else if (hsMode == 1)
                    return Settings.TargetsHS60;
                else if (hsMode == 2)
                    return Settings.TargetsHS180;
                else throw new Exception("High Score table for " + hsMode.ToString() + " not found!");
            }
            set
            {
                if (hsMode == 0)
                    Settings.TargetsHS30 = value;
                else if (hsMode == 1)
                    Settings.TargetsHS60 = value;
                else if (hsMode == 2)
                    Settings.TargetsHS180 = value;
                else throw new Exception("High Score table for " + hsMode.ToString() + " not found(writing)!");
            }
        }
        public override void Close()
        {
    	    base.Close();
            // The i--, i++ step leaves i at 0, so each pass removes the first actor until the list
            // is empty.
            for (int i = 0; i < drawnActors.Count; i--, i++)
            {
                drawnActors[i].RemoveFromGame();
                this.drawnActors.RemoveAt(i);
            }
            leftWall.RemoveFromGame();
            rightWall.RemoveFromGame();
            // The walls and ceiling are not in drawnActors, so they are removed separately.
            ceiling.RemoveFromGame();
        }
        public TargetsGame(int sec):this() {
            this.SetTimer(sec);
        }

        public TargetsGame() { }

        public override void AddPoints(int pts) { 
            // Points scale by the multiplier current at the call, e.g. 10 points at multiplier 3
            // add 30; the score text is rebuilt at x 110.
            this._points+=pts*_multiplier;
            this.PointsText = new TextActor(new Vector2(110, 32), _points.ToString(), .7f, TextActor.HJustified.Right);
        }
    }
}
