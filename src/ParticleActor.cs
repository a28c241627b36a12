using System;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    /// <summary>
    /// A burst of coloured points that fly out from a hit, shrink and fade together, then go
    /// inactive. It has no body or costume of its own (it sits on the PhysiVals defaults, so
    /// RemoveFromGame disposes nothing), and Actor.updateNow hands it straight to Update.
    /// </summary>
    class ParticleActor : Actor
    {
        PointActor[] _points;
        Vector2[] _pos;
        Vector2[] _vel;
        /// <summary>
        /// One colour array for the whole burst. Every point overwrites its alpha in place with
        /// the same fade, since they all share one lifetime.
        /// </summary>
        float[] _color;
        float _size;
        int _life;
        int _frame;

        public ParticleActor()
        {
            setActor(PhysiVals.defaultBody, PhysiVals.defaultCostume, PhysiVals.defaultGeom);
        }

        /// <summary>
        /// A small burst. position is in pixels, velocity in pixels per second (carried by every
        /// point) and color is 0xAARRGGBB.
        /// </summary>
        public void InitExplode(Vector2 position, Vector2 velocity, uint color)
        {
            Init(position, velocity, color, 8, 100, 15, 4);
        }

        /// <summary>
        /// A larger burst: more, faster and bigger points that last longer.
        /// </summary>
        public void InitBigExplode(Vector2 position, Vector2 velocity, uint color)
        {
            Init(position, velocity, color, 24, 250, 25, 8);
        }

        /// <summary>
        /// count points head out at random angles, each at up to speed pixels per second.
        /// </summary>
        void Init(Vector2 position, Vector2 velocity, uint color, int count, float speed, int life, float size)
        {
            _color = new float[] { ((color >> 16) & 0xFF) / 255f, ((color >> 8) & 0xFF) / 255f, (color & 0xFF) / 255f, (color >> 24) / 255f };
            _size = size;
            _life = life;
            _frame = 0;
            _points = new PointActor[count];
            _pos = new Vector2[count];
            _vel = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                double angle = PhysiVals.rand.NextDouble() * 2 * Math.PI;
                float s = speed * (0.3f + 0.7f * (float)PhysiVals.rand.NextDouble());
                _pos[i] = position;
                _vel[i] = new Vector2(velocity.X + s * (float)Math.Cos(angle), velocity.Y + s * (float)Math.Sin(angle));
                _points[i] = new PointActor(position, life, size, _color, true);
            }
        }

        /// <summary>
        /// Moves every point one frame, then updates and draws it. The points' own countdown is
        /// reset to the frames left, since SetPointActor is how a point is moved.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < _points.Length; i++)
            {
                _pos[i] = new Vector2(_pos[i].X + _vel[i].X * PhysiVals.frameTime, _pos[i].Y + _vel[i].Y * PhysiVals.frameTime);
                _points[i].SetPointActor(_pos[i], _life - _frame, _size, _color);
                _points[i].updateNow();
            }
            if (++_frame >= _life)
            {
                Active = false;
            }
        }
    }
}
