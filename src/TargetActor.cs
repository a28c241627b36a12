/*
 * A round target that records where it is shot and scores by ring. setTargetActor builds its
 * circular body and geom, both tagged with the target so collisions lead back to it. Click turns a
 * screen hit into an offset from the centre, pins a shot mark there, scores the ring and starts a
 * particle burst in that ring's colour. Each update moves the marks with the body and advances the
 * bursts, and the marks are drawn after the target.
 */
using System;

namespace ShootinGallery
{
    class TargetActor : Actor
    {
        bool _isBonus;
        /// <summary>
        /// Shot marks, newest last; the loops below read each one as an ArtActor.
        /// </summary>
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
            FarseerGames.FarseerPhysics.Dynamics.Body body =
                            FarseerGames.FarseerPhysics.Factories.BodyFactory.Instance.
                                CreateCircleBody(PhysiVals.World, 32*4*scale, 1 * scale);
            body.Position = location;
            body.LinearVelocity = initVel;
            body.IsStatic = isStatic;
            Costume costume = new Costume();
            // The collision circle is 64*scale pixels in radius, the same as the outer ring Click
            // scores against, e.g. 32 pixels at scale 0.5.
            FarseerGames.FarseerPhysics.Collisions.Geom geom =
                FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.
                    CreateCircleGeom(PhysiVals.World, body,PhysiVals.toMeters(64*scale), 12);
            body.Tag = this;
            geom.Tag = this;
            geom.RestitutionCoefficient = 0.7f;
            float[] imgRect = Actor.getImageShapeArray(0,0,32*4*scale,32*4*scale);
            costume.addFrame(new Frame(imgRect,Actor.getTexArray(0,0,8,8)));
            setActor(body,costume, geom);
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
            // Removing at i and then stepping i back keeps the next burst from being skipped.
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

        /// <summary>
        /// Points from the latest scored Click; unchanged when no points delegate is set.
        /// </summary>
        private int _lastPoints = 0;
        public int LastPoints
        {
            get { return _lastPoints; }
        }

        /// <summary>
        /// x and y are screen pixels. Returns the hit ring's colour, or 0 when inactive, outside
        /// the rings or without a points delegate.
        /// </summary>
        public uint Click(int x, int y)
        {
            if (!Active)
                return 0;
            int pts = 0;
            float rad = 5f;
            // Offset of the hit from the target's centre in whole pixels, which the shot mark
            // keeps as it follows the body.
            int relativeX = x - (int)PhysiVals.toPixels(Body.Position.X);
            int relativeY = y - (int)PhysiVals.toPixels(Body.Position.Y);
            // With seven marks already held the oldest goes, so at most seven remain after adding.
            if (_shots.Count > 6)
                _shots.RemoveAt(0);
            ArtActor shot = new ArtActor();
            shot.setShotActor(relativeX,relativeY,Body.Position,rad, -1);
            _shots.Add(shot);
            Sounds.Shotgun1();

            ParticleActor pa = new ParticleActor();

            uint color = 0;
            if (_addPoints != null)
            {
                float length = new FarseerGames.FarseerPhysics.Mathematics.Vector2(relativeX, relativeY).Length();
                // Rings are 16*scale pixels apart: at scale 1 a hit at (20, 10) is about 22.4 out,
                // so it scores 4 in red; at scale 0.5 the bounds halve and the same hit scores 2
                // in blue. Beyond 64*scale it scores 0 with colour 0.
                if (length < 16 * _scale)
                {
                    pts = 8;
                    color = PhysiVals.YELLOW;
                }
                else if (length < 32 * _scale)
                {
                    pts = 4;
                    color = PhysiVals.RED;
                }
                else if (length < 48 * _scale)
                {
                    pts = 2;
                    color = PhysiVals.BLUE;
                }
                else if (length < 64 * _scale)
                {
                    pts = 1;
                    color = PhysiVals.BLACK;
                }
                _addPoints(pts);
                _lastPoints = pts;
            }

            // The burst starts at the click point and drifts with the target's velocity converted
            // to pixels.
            pa.InitExplode(new FarseerGames.FarseerPhysics.Mathematics.Vector2(x, y),
                PhysiVals.toPixels(Body.LinearVelocity), color);
            _particles.Add(pa);

            return color;
        }
    }
}
