/*
 * Builds a rectangular target actor of 256 by 128 pixels times its scale, with a two-frame costume
 * cut from the texture's tile grid. It also owns a list of shot-mark ArtActors: each update moves
 * them with the body, and they are drawn over the costume. When the body drops more than 50 px
 * below Form1.HEIGHT, it awards points through the callback and deactivates. Click adds a shot at
 * its offset from the body center, and removal disposes every shot.
 */
using System.Collections.Generic;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;


namespace ShootinGallery{
// The class distinction of each rectangle _base_ in the game. Also includes dropping in new shots.

    class ShootinGalleryActor : Actor{

        public float Scale{
            get {
                return _scale;
            }
        }

        /// <summary>
        /// Shot marks owned by this actor; they are kept in step with its body position and
        /// disposed with it.
        /// </summary>
        List<Actor> _shots = new List<Actor>();
        float _scale = 1.0f;

        public ShootinGalleryActor(){
        }

        /// <summary>
        /// Without this constructor's callback, _addPoints stays null and falling off awards
        /// nothing.
        /// </summary>
        public ShootinGalleryActor(addPointsDelegate func){
            _addPoints = func;
        }

        public void setShootinGalleryActor(Vector2 location, float scale, Vector2 initVel){
            setShootinGalleryActor(location,scale,initVel,false);
        }

        public void setShootinGalleryActor(Vector2 location, float scale, Vector2 initVel, bool isStatic){
            // The same vertices shape both body and geom, and the body mass grows with scale.
            Vertices verts = getVertices(0,0,256*scale,128*scale);
            _scale = scale;
            Body body = BodyFactory.Instance.CreatePolygonBody(PhysiVals.World,verts,1 * scale);
            body.Position = PhysiVals.toMeters(location);
            // initVel is used as given, while location is converted from pixels.
            body.LinearVelocity = initVel;
            body.IsStatic = isStatic;

            Costume cos = new Costume();

            Geom geom = GeomFactory.Instance.CreateSATPolygonGeom(PhysiVals.World,body,
                                                       verts,1)[0];
            

            body.Tag = this;
            geom.Tag = this;

            float[] Shape = getImageShapeArray(0,0,256*scale,128*scale);

            // Each frame spans 16 by 8 tiles (256 by 128 px), matching the shape's aspect at scale
            // 1.
            cos.addFrame(new Frame(Shape,
                            getTexArray(16,4,16,8)
                            ));
            cos.addFrame(new Frame(Shape,
                            getTexArray(16,12,16,8)
                            ));
            

            setActor(body,cos,geom);
        }

        /// <summary>
        /// Shots are drawn after the costume, so they appear on top.
        /// </summary>
        protected override void childSpecificDrawing(){
            base.childSpecificDrawing();
            foreach (ArtActor art in _shots){
                art.updateNow();
            }
        }

        protected override void childSpecificUpdating(){
            base.childSpecificUpdating();
            foreach (ArtActor art in _shots){
                art.updateShotPos(Body.Position);
            }
            // FALLOFF:
            if (PhysiVals.toPixels(Body.Position.Y) > Form1.HEIGHT+50){
                if(_addPoints != null){
                    // Smaller targets earn more: scale 1 gives 1, 0.5 gives 2, 0.3 gives 3 (3.33
                    // truncated).
                    _addPoints((int)(1/Scale));
                }
                Active = false;
            }
        }

        /// <summary>
        /// This runs before Actor.RemoveFromGame disposes the body and geom.
        /// </summary>
        protected override void childSpecificRemoveFromGame(){
            base.childSpecificRemoveFromGame();
            foreach (ArtActor a in _shots){
                a.RemoveFromGame();
            }
        }


        public void Click(int x, int y){
            // Checked before adding, so up to 11 shots are taken: count 10 passes and becomes 11.
            if (_shots.Count > 10){
                return;
            }
            ArtActor art = new ArtActor();
            // The offset is in pixels: the click minus the body center, with the center truncated
            // to int.
            art.setShotActor(x - (int)PhysiVals.toPixels(Body.Position.X),y - (int)PhysiVals.toPixels(Body.Position.Y),
                             Body.Position,5,-1);
            _shots.Add(art);
            Sounds.Shotgun1();
        }


    }
}
