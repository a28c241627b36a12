/*
 * Builds static, physics-backed sprites from one textured frame. Each set method computes a quad
 * and texture coordinates, then goes through setArtActor. setArtActor creates a static body tagged
 * with this actor and passes body, costume and the shared default geometry to the base Actor. An
 * optional frame countdown, checked in childSpecificUpdating, deactivates the sprite after a set
 * number of updates; -1 means it lives until removed. Shot sprites also keep a pixel offset so
 * updateShotPos can pin them to a moving parent body.
 */
using System;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using OpenGLES;

namespace ShootinGallery
{
    class ArtActor : Actor
    {
        #region Members

        private Random rand = new Random();

        /// <summary>
        /// Pixel offset from the parent position. setShotActor sets it, and updateShotPos reapplies
        /// it after converting it to meters.
        /// </summary>
        public int relX;
        public int relY;
        /// <summary>
        /// Remaining updates before deactivation. -1 disables the countdown, positive values count
        /// down, and 0 deactivates on the next update.
        /// </summary>
        int _liveFrames = -1;

        #endregion

        #region Constructor

        public ArtActor()
        {
        }

        public void setBangActor(Vector2 position, float scale, int liveFrames)
        {
            float[] imageShape;
            float[] tex;
            // Corners of a 64 by 64 pixel square centred on the origin, multiplied by scale; with
            // scale 0.5 every coordinate is plus or minus 16.
            imageShape = new float[]{-32.0f * scale, -32.0f * scale, 0.0f, 32.0f * scale, -32.0f * scale, 0.0f,
		        -32.0f * scale, 32.0f * scale, 0.0f, 32.0f * scale, 32.0f * scale, 0.0f};
            tex = getTexArray(0, 8, 4, 4);
            _liveFrames = liveFrames;

            setArtActor(position, imageShape, tex);
        }

        public void SetLiveFrames(int liveFrames)
        {
            _liveFrames = liveFrames;
        }

        public void setShotActor(int relativeX, int relativeY, Vector2 position, float scale, int liveFrames)
        {
            float[] imageShape;
            float[] tex;

            imageShape = getImageShapeArray(0.0f, 0.0f, 16.0f, 16.0f);
            tex = getTexArray(4, 8, 2, 2);
            _liveFrames = liveFrames;

            relX = relativeX;
            relY = relativeY;

            // position arrives in physics meters and is converted to pixels before the pixel
            // offset is added, because setArtActor takes pixels and converts back to meters.
            setArtActor(new Vector2(PhysiVals.toPixels(position.X) + relX, PhysiVals.toPixels(position.Y) + relY), imageShape, tex);
        }

        public void updateShotPos(Vector2 parentPos)
        {
            // The parent position is in meters, so the pixel offset is converted before adding.
            // Call this on each update after the parent moves to keep the shot attached.
            Body.Position = new Vector2(parentPos.X + PhysiVals.toMeters(relX), parentPos.Y + PhysiVals.toMeters(relY));
        }

        public void setMenuActor(Vector2 position)
        {
            float[] imageShape;
            float[] tex;

            imageShape = getImageShapeArray(0.0f, 0.0f, 480.0f, 64.0f);
            tex = getTexArray(0, 22, 16, 2);
            _liveFrames = -1;

            setArtActor(position, imageShape, tex);
        }

        public void setArtActor(Vector2 position, float[] imageShape, float[] tex)
        {
            // The body is static so the physics step does not move it; its position is set in
            // meters from the pixel argument.
            Body body = BodyFactory.Instance.CreateBody(1, 1);
            body.IsStatic = true;
            body.Position = PhysiVals.toMeters(position);
            Costume costume = new Costume();
            FarseerGames.FarseerPhysics.Collisions.Geom geom = PhysiVals.defaultGeom;
            // Tagging the body with this actor lets anything holding only the body reach the
            // owning actor.
            body.Tag = this;
            Frame frame = new Frame();
            frame.setFrame(imageShape, tex);
            costume.addFrame(frame);

            setActor(body, costume, geom);
        }

        /// <summary>
        /// Same as the overload above, but the caller supplies a ready-built costume, as
        /// TextBlockActor does for its gloss.
        /// </summary>
        public void setArtActor(Vector2 position, Costume ArtCostume)
        {
            Body body = BodyFactory.Instance.CreateBody(1, 1);
            body.IsStatic = true;
            body.Position = PhysiVals.toMeters(position);
            FarseerGames.FarseerPhysics.Collisions.Geom geom = PhysiVals.defaultGeom;
            body.Tag = this;

            setActor(body, ArtCostume, geom);
        }

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();

            // Example: liveFrames 3 becomes 2, 1, 0 over three updates, and the sprite deactivates
            // on the third. With -1 neither branch fires.
            if (_liveFrames > 0)
            {
                _liveFrames--;
            }

            if (_liveFrames == 0)
            {
                Active = false;
            }
        }

        #endregion
    }
}
