using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    /// <summary>
    /// A falling log that splits when shot. Like ShootinGalleryActor it scores once it drops off
    /// the bottom, more for smaller pieces.
    /// </summary>
    class LogActor : Actor
    {
        /// <summary>
        /// Size in pixels at scale 1, 4 to 1 like its 8 by 2 tile texture area.
        /// </summary>
        public int WIDTH = 256;
        public int HEIGHT = 64;

        float _scale = 1f;

        public float Scale
        {
            get { return _scale; }
        }

        public LogActor()
        {
        }

        public LogActor(addPointsDelegate func)
        {
            _addPoints = func;
        }

        /// <summary>
        /// position is in meters and vel in meters per second. Mass scales with size.
        /// </summary>
        public void setLogActor(Vector2 position, float scale, Vector2 vel)
        {
            _scale = scale;
            Vertices verts = getVertices(0, 0, WIDTH * scale, HEIGHT * scale);
            Body body = BodyFactory.Instance.CreatePolygonBody(PhysiVals.World, verts, 1 * scale);
            body.Position = position;
            body.LinearVelocity = vel;
            Geom geom = GeomFactory.Instance.CreateSATPolygonGeom(PhysiVals.World, body, verts, 1)[0];
            // Tags let World.Collide lead from the geom back to this log.
            body.Tag = this;
            geom.Tag = this;

            Costume cos = new Costume();
            cos.addFrame(new Frame(getImageShapeArray(0, 0, WIDTH * scale, HEIGHT * scale), getTexArray(8, 0, 8, 2)));

            setActor(body, cos, geom);
        }

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();
            // FALLOFF: a 0.444 piece gives 2 points.
            if (PhysiVals.toPixels(Body.Position.Y) > Form1.HEIGHT + 50)
            {
                if (_addPoints != null)
                {
                    _addPoints((int)(1 / Scale));
                }
                Active = false;
            }
        }

        /// <summary>
        /// The same split as LogsGame.SplitLog, for logs kept in Form1.drawnActors: two pieces at
        /// 1/1.5 of the size, a tenth of the scaled width to either side, flying apart and up, and
        /// a bang. Pieces smaller than 0.125 no longer split.
        /// </summary>
        public void Split()
        {
            if (Active && Scale / 2 >= 0.0625f)
            {
                for (int side = 1; side >= -1; side -= 2)
                {
                    Vector2 p = Body.Position;
                    p.X += side * PhysiVals.toMeters(WIDTH) / 10 * Scale;
                    LogActor piece = new LogActor(_addPoints);
                    piece.setLogActor(p, Scale / 1.5f, new Vector2(side * 10, -15));
                    piece.Body.Rotation = Body.Rotation;
                    Form1.drawnActors.Add(piece);
                }
                Sounds.Shotgun1();
                ArtActor bang = new ArtActor();
                bang.setBangActor(PhysiVals.toPixels(Body.Position), Scale * 5, 3);
                Form1.drawnActors.Add(bang);
                Active = false;
            }
        }
    }
}
