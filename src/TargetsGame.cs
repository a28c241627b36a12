using System;

namespace ShootinGallery
{
    /// <summary>
    /// A round target that scores by ring. It also keeps the shot marks and hit particles that
    /// travel with it.
    /// </summary>
    class TargetActor : Actor
    {
        bool _isBonus;
        private System.Collections.Generic.List<Actor> _shots = 
            new System.Collections.Generic.List<Actor>();
        private System.Collections.Generic.List<ParticleActor> _particles = 
            new System.Collections.Generic.List<ParticleActor>();
        float _scale = 1f;

        public bool IsBonus
        {
            get { return _isBonus; }
            set { _isBonus = value; }
        }
        public float Scale
        {
            get { return _scale; }
        }

        public TargetActor()
        {
        }
        public TargetActor(addPointsDelegate func)
        {
            _addPoints = func;
        }
        public void setTargetActor(FarseerGames.FarseerPhysics.Mathematics.Vector2 location, 
            float scale, FarseerGames.FarseerPhysics.Mathematics.Vector2 initVel)
        {
            setTargetActor(location, scale, initVel, false, false);
        }
        public void setTargetActor(FarseerGames.FarseerPhysics.Mathematics.Vector2 location, 
            float scale, FarseerGames.FarseerPhysics.Mathematics.Vector2 initVel, 
            bool isStatic, bool isSensor)
        {
            FarseerGames.FarseerPhysics.Collisions.Vertices verts = new FarseerGames.FarseerPhysics.Collisions.Vertices(
                    Shapes.createCircle(64*scale,(int)(8*scale)));
            _scale = scale;
            FarseerGames.FarseerPhysics.Dynamics.Body boddy =
                            FarseerGames.FarseerPhysics.Factories.BodyFactory.Instance.
                                CreateCircleBody(PhysiVals.World, 32*4*scale, 1 * scale);
            boddy.Position = location;
            boddy.LinearVelocity = initVel;
            boddy.IsStatic = isStatic;
            Costume costume = new Costume();
            FarseerGames.FarseerPhysics.Collisions.Geom gemm =
                FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.
                    CreateCircleGeom(PhysiVals.World, boddy,PhysiVals.toMeters(64*scale), 12);
            // Both tags point back here so that a geom found by World.Collide can be turned back
            // into this target.
            boddy.Tag = this;
            gemm.Tag = this;
            gemm.RestitutionCoefficient = 0.7f;
            // The image is 128*scale pixels square, so the outer scoring ring (64*scale) reaches
            // its edge.
            float[] imgRect = Actor.getImageShapeArray(0,0,32*4*scale,32*4*scale);
            costume.addFrame(new Frame(imgRect,Actor.getTexArray(0,0,8,8)));
            setActor(boddy,costume, gemm);
        }

        protected override void childSpecificDrawing()
        {
            base.childSpecificDrawing();
            foreach (ArtActor a in _shots)
            {
                a.updateNow();
            }
        }

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();
            foreach (ArtActor a in _shots)
            {
                a.updateShotPos(Body.Position);
            }
            // Stepping i back after RemoveAt keeps the element that moved down into slot i from
            // being skipped.
            for (int i = 0; i < _particles.Count; i++)
            {
                if (_particles[i].Active)
                    _particles[i].Update();
                else
                {
                    _particles.RemoveAt(i);
                    i--;
                }
            }
        }
        protected override void childSpecificRemoveFromGame()
        {
            base.childSpecificRemoveFromGame();
            foreach (ArtActor a in _shots)
            {
                a.RemoveFromGame();
            }
        }

        private int _lastPoints = 0;
        public int LastPoints
        {
            get { return _lastPoints; }
        }

        /// <summary>
        /// Returns the colour of the ring hit, or 0 for a point outside every ring or when no
        /// points delegate is set. For example, at scale 0.8 the rings end at 12.8, 25.6, 38.4 and
        /// 51.2 pixels from the centre.
        /// </summary>
        public uint Click(int x, int y)
        {
            if (!Active)
                return 0;
            int pts = 0;
            float rad = 5f;
            int xx = x - (int)PhysiVals.toPixels(Body.Position.X);
            int yy = y - (int)PhysiVals.toPixels(Body.Position.Y);
            // The oldest mark is dropped before the new one is added, so no more than 7 shot marks
            // are ever kept.
            if (_shots.Count > 6)
                _shots.RemoveAt(0);
            ArtActor shot = new ArtActor();
            shot.setShotActor(xx,yy,Body.Position,rad, -1);
            _shots.Add(shot);
            Sounds.Shotgun1();

            ParticleActor pa = new ParticleActor();

            uint color = 0;
            if (_addPoints != null)
            {
                float length = new FarseerGames.FarseerPhysics.Mathematics.Vector2(xx, yy).Length();
                if (length < 16 * _scale)
                {
                    pts = 8;
                    color = 0xFFFCE94F;
                }
                else if (length < 32 * _scale)
                {
                    pts = 4;
                    color = 0xFFEF2929;
                }
                else if (length < 48 * _scale)
                {
                    pts = 2;
                    color = 0xFF729FCF;
                }
                else if (length < 64 * _scale)
                {
                    pts = 1;
                    color = 0xFF2E3436;
                }
                // A miss still reports 0 here. Points are passed on before any multiplier is
                // applied, and AddPoints scales them.
                _addPoints(pts);
                _lastPoints = pts;
            }

            pa.InitExplode(new FarseerGames.FarseerPhysics.Mathematics.Vector2(x, y),
                PhysiVals.toPixels(Body.LinearVelocity), color);
            _particles.Add(pa);

            return color;
        }
    }
    /// <summary>
    /// A timed round with one static target always on screen, plus falling bonus targets released
    /// by scoring.
    /// </summary>
    class TargetsDemoGame : GameClass
    {
        ArbitraryStaticActor leftWall;
        ArbitraryStaticActor rightWall;

        private void makeWalls()
        {
            leftWall = new ArbitraryStaticActor();
            // Boxes 20 wide at x 10 and 470, which line the edges of a 480-pixel-wide screen.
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
            ArtActor menuC = new ArtActor();
            menuC.setMenuActor(new FarseerGames.FarseerPhysics.Mathematics.Vector2(240, 31));
            menuC.order = 10;
            drawnActors.Add(menuC);

            makeWalls();
        }
		bool _bonusTarget = false;
        int _lastTargetPoints = 0;
        public override void Update()
        {
            base.Update();
            // Once time is up, the round ends only after every target, falling bonus ones
            // included, has been hit or has dropped off.
            if (secondsLeft <= 0)
            {
                if (!drawnActors.Exists((Actor a) => { if (a is TargetActor) return true; else return false; }))
                {
                    Done = true;
                    return;
                }
            }
			if (secondsLeft > 0)
			{
                // A new static target appears whenever none is left, at x 128..351 and y 128..511,
                // since Next excludes its upper bound.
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
				
				// A bonus target starts at y -100, above the screen, and is not static, so it
				// falls. In the last 10 seconds a larger second one is added. The count of 2
				// includes the one just added, so this happens only if no other bonus target was
				// already present.
				if(_bonusTarget)
				{
					_bonusTarget = false;
                    TargetActor target = new TargetActor(AddPoints);
                    target.setTargetActor(PhysiVals.toMeters(new FarseerGames.FarseerPhysics.Mathematics.Vector2(PhysiVals.rand.Next(80, 400), -100)),
                        1f,
                        new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0));
                    target.IsBonus = true;
                    drawnActors.Add(target);

                    if (secondsLeft <= 10)
                    {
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
            for (int actors = 0; actors < drawnActors.Count; actors++)
            {
                if (drawnActors[actors] is TargetActor)
                {
                    TargetActor targetA = (drawnActors[actors] as TargetActor);
                    // Targets that fall below 700 pixels are marked inactive and then removed in
                    // this same pass.
                    if (PhysiVals.toPixels(targetA.Body.Position.Y) > 700)
                    {
                        targetA.Active = false;
                    }
                }
                if (!drawnActors[actors].Active)
                {
                    drawnActors[actors].RemoveFromGame();
                    drawnActors.RemoveAt(actors);
                    actors--;
                }
            }

            // Sorted by ascending order, so actors with a higher order are drawn later and appear
            // on top, such as the menu at order 10.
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
                PhysiVals.World.Collide(PhysiVals.toMeters((float)x), PhysiVals.toMeters((float)y));
            if (hitThing != null)
            {
                if (hitThing.Tag is TargetActor)
                {
                    TargetActor hitTarget = (TargetActor)hitThing.Tag;
                    uint clr = hitTarget.Click(x, y);
                    // Any hit inside the geom retires the target, even a zero-point one. Returning
                    // on colour 0 leaves the multiplier and its text untouched.
                    hitTarget.Active = false;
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
                    // One hit scores at most 8 * 9 = 72, so reaching 144 takes two bullseyes in a
                    // row at the full multiplier of 9.
                    if (_lastTargetPoints + (hitTarget.LastPoints * _multiplier) == 144)
                        _bonusTarget = true;
                    _lastTargetPoints = hitTarget.LastPoints * _multiplier;
                }
                // The multiplier rises after the hit has scored, so a hit always uses the old
                // value. Any geom counts, including the walls. Clicking empty space resets it to
                // 1.
                if (++_multiplier > 9)
                    _multiplier = 9;
            }
            else
            {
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
                // hsMode 0, 1 and 2 select the 30, 60 and 180 tables. Any other value throws.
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
            // "i--, i++" leaves i at 0, so each pass removes the first actor until the list is
            // empty.
            for (int i = 0; i < drawnActors.Count; i-- , i++)
            {
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }
            // The walls are not in drawnActors, so they need their own removal.
            leftWall.RemoveFromGame();
            rightWall.RemoveFromGame();
        }
        public override void AddPoints(int pts)
        {
            // The multiplier is applied here. For example, the 4-point ring at multiplier 3 adds
            // 12.
            _points += pts * _multiplier;
            PointsText = new TextActor(
                new FarseerGames.FarseerPhysics.Mathematics.Vector2(110, 32), 
                _points.ToString(), 0.7f, TextActor.HJustified.Right);
        }
    }
}
