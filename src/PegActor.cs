/*
 * Builds a static circular peg in the physics world with a matching sprite, and forwards its
 * collisions to a handler given at construction. setPegActor creates the body, an 8-point polygon
 * geometry and a one-frame costume, then hands them to setActor.
 */
using PointF = System.Drawing.PointF;


namespace ShootinGallery
{
    class PegActor : Actor
    {
        float _scale = 1f;
        public PegActor(onCollisionDelegate func)
        {
            _onCollision = func;
        }
        public void setPegActor(FarseerGames.FarseerPhysics.Mathematics.Vector2 location,float scale)
        {
            _scale = scale;
            FarseerGames.FarseerPhysics.Dynamics.Body body =
                            FarseerGames.FarseerPhysics.Factories.BodyFactory.Instance.
                                CreateCircleBody(PhysiVals.World, 16*_scale, 1);
            body.Position = PhysiVals.toMeters(location);
            body.IsStatic = true;
            // The collision shape is an 8-point polygon of the same radius, taken as the first
            // geometry the factory returns.
            FarseerGames.FarseerPhysics.Collisions.Geom geom =
                FarseerGames.FarseerPhysics.Factories.GeomFactory.Instance.CreateSATPolygonGeom(
                PhysiVals.World, body,
                new FarseerGames.FarseerPhysics.Collisions.Vertices(Shapes.createCircle(16*_scale,8)),1)[0];
            geom.RestitutionCoefficient = 0.5f;
            geom.FrictionCoefficient = 0.5f;
            geom.OnCollision += new
                FarseerGames.FarseerPhysics.Collisions.CollisionEventHandler(OnCollision);
            // Both tags point back to the actor, so a geometry found by a collision or a click can
            // be mapped to its peg.
            body.Tag = this;
            geom.Tag = this;

            Frame frame = new Frame();
            frame.setFrame(Actor.getImageShapeArray(8, 8, 48, 48), Actor.getTexArray(5, 10, 3, 3));

            Costume costume = new Costume();
            costume.addFrame(frame);
            setActor(body, costume, geom);
        }
        private void OnSeparation(
            FarseerGames.FarseerPhysics.Collisions.Geom geom1,
            FarseerGames.FarseerPhysics.Collisions.Geom geom2)
        {
            if (_onSeparation != null)
                _onSeparation(geom1, geom2);
        }
        private bool OnCollision(
            FarseerGames.FarseerPhysics.Collisions.Geom geom1,
            FarseerGames.FarseerPhysics.Collisions.Geom geom2,
            FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            // For Farseer, returning true lets the contact be resolved, so with no handler the peg
            // acts as a solid obstacle.
            if (_onCollision == null)
                return true;

            return _onCollision(geom1, geom2, contactList);
        }
    }
}
