/*
 * Builds a physics rectangle sized to a piece of text. It has a tinted backing costume, with the
 * text and a gloss overlay held as separate actors. The text and gloss follow the body: each
 * update copies the body's position and rotation onto them, and each draw step updates them after
 * the base drawing.
 */
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace ShootinGallery
{
    class TextBlockActor : Actor
    {
        #region Members

        string _text;

        TextActor _textActor;
        ArtActor _gloss;

        #endregion

        #region Constructor

        /// <summary>
        /// Three-argument form: mass 1 and a body that is not static, so physics moves it.
        /// </summary>
        public TextBlockActor(Vector2 position, string text, float scale) : this(position, text, scale, 1, false)
        {
        }

        public TextBlockActor(Vector2 position, string text, float scale, float mass, bool isStatic)
        {
            // The box is 10% wider and 50% taller than the measured text. Text measuring 200 by 20
            // pixels gives a 220 by 30 box, used for body, collision polygon, costume and gloss
            // alike.
            Vector2 padding = new Vector2(1.1f, 1.5f);

            _text = text;
            _textActor = new TextActor(position, text, scale);
            FarseerGames.FarseerPhysics.Dynamics.Body body = BodyFactory.Instance.CreateRectangleBody(
                PhysiVals.World, PhysiVals.toMeters(_textActor.TextSize.X * padding.X), PhysiVals.toMeters(_textActor.TextSize.Y * padding.Y), 0.1f);
            body.Position = PhysiVals.toMeters(position);
            body.IsStatic = isStatic;
            // Infinite moment of inertia keeps collisions from spinning the block.
            body.MomentOfInertia = float.PositiveInfinity;
            body.Mass = mass;
            Costume costume = new Costume();
            // The polygon factory returns a list, and only its first geometry is used for
            // collisions.
            Geom g = GeomFactory.Instance.CreateSATPolygonGeom(PhysiVals.World, body, getVertices(0, 0, _textActor.TextSize.X * padding.X, _textActor.TextSize.Y * padding.Y), 1)[0];
            g.RestitutionCoefficient = 0.1f;

            body.Tag = this;
            costume.addFrame(
                new Frame(getImageShapeArray(0, 0, _textActor.TextSize.X * padding.X, _textActor.TextSize.Y * padding.Y), getTexArray(14, 28, 2, 2)));
            costume.Verts = getVertices(0, 0, _textActor.TextSize.X * padding.X, _textActor.TextSize.Y * padding.Y);
            costume.DrawDebug = true;

            _gloss = new ArtActor();
            // The gloss starts at the origin and is moved onto the body at the first update.
            _gloss.setArtActor(Vector2.Zero, new Costume(
                new Frame(getImageShapeArray(0, 0, _textActor.TextSize.X * padding.X, _textActor.TextSize.Y * padding.Y), getTexArray(4, 10, 1, 1))));

            setActor(body, costume, g);
        }

        #endregion

        #region Overrides

        protected override void childSpecificDrawing()
        {
            base.childSpecificDrawing();

            // Text and gloss are updated from this draw step, after the base drawing, so they keep
            // pace with the block every frame.
            _textActor.updateNow();
            _gloss.updateNow();
        }

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();

            _textActor.SetTextPosition(Body.Position);
            _textActor.SetTextRotation(Body.Rotation);
            _gloss.SetPosition(Body.Position);
            _gloss.getBody().Rotation = Body.Rotation;
        }

        #endregion
    }
}
