/*
 * Builds a rectangular box actor from pixel-unit arguments: a rectangle body, a SAT polygon geom
 * and a one-frame costume, all centered on the given location. The shorter overloads chain to the
 * full one, filling in mass 1, no texture and restitution 0.7. Passing isStatic false gives a box
 * that moves.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
// These are the walls, the floor, the ceiling. Stuff that doesn't move and that texture sucks
// on.

        class ArbitraryStaticActor : Actor{
            
        public void setArbitraryStaticActorBox(Vector2 location, float width, float height, bool isStatic, float rotation){
            setArbitraryStaticActorBox(location,width,height,isStatic,rotation,1,null);
        }

        public void setArbitraryStaticActorBox(Vector2 location, float width, float height, bool isStatic, float rotation,
                                               float mass){
            setArbitraryStaticActorBox(location,width,height,isStatic,rotation,mass,null);
        }

        /// <summary>
        /// The texture array may be null; Credits ceilings pass null.
        /// </summary>
        public void setArbitraryStaticActorBox(Vector2 location, float width, float height, bool isStatic, float rotation,
                                               float mass, float[] tex){
            setArbitraryStaticActorBox(location,width,height,isStatic,rotation,mass,tex,0.7f);
        }
        /// <summary>
        /// Width, height and location are in pixels and are converted to meters here; friction is
        /// fixed at 0.5 whatever the caller passes.
        /// </summary>
        public void setArbitraryStaticActorBox(Vector2 location, float width, float height, bool isStatic, float rotation,
                                                    float mass, float[] tex, float restitution){
            Costume costume = new Costume();
            Body body = BodyFactory.Instance.CreateRectangleBody(PhysiVals.World,PhysiVals.toMeters(width),PhysiVals.toMeters(height),mass);
            body.Position = PhysiVals.toMeters(location);
            body.IsStatic = isStatic;
            // The vertices are local to the body and centered on its origin, in perimeter order,
            // so the collision shape matches the rectangle body.
            Vertices vert = new Vertices();
            vert.Add(PhysiVals.toMeters(new Vector2(-width/2,-height/2)));
            vert.Add(PhysiVals.toMeters(new Vector2(width/2,-height/2)));
            vert.Add(PhysiVals.toMeters(new Vector2(width/2,height/2)));
            vert.Add(PhysiVals.toMeters(new Vector2(-width/2,height/2)));

            // Only the first geom the factory returns is kept.
            Geom rgeom = GeomFactory.Instance.CreateSATPolygonGeom(PhysiVals.World,body,
                                                       vert
                                                       ,1)[0];
            rgeom.RestitutionCoefficient = restitution;
            rgeom.FrictionCoefficient = 0.5f;

            // Both tags point back to this actor, so a geom found by a world query, as in
            // LogsGame.Click, can be mapped back to its actor.
            body.Tag = this;
            rgeom.Tag = this;

            // The drawing quad uses the same pixel size around the origin, in strip order matching
            // getTexArray.
            float[] Shape = new float[12]{
                    -width/2, -height/2, 0,
                    width/2, -height/2, 0,
                    -width/2, height/2, 0,
                    width/2, height/2, 0
                };

            Frame frame = new Frame();
            frame.setFrame(Shape,
                            tex
                            );
            // The costume also gets the geom's local vertices and has DrawDebug set.
            costume.Verts = rgeom.LocalVertices;
            costume.DrawDebug = true;
            costume.addFrame(frame);

            // setActor comes last so the costume picks up the final position.
            setActor(body,costume,rgeom);
        }

    }
}
