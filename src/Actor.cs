/*
 * Actor binds a physics Body and Geom to a Costume and keeps the costume's pixel position and
 * rotation in step with the body. A subclass calls setActor once to attach the three parts. The
 * owning game then calls updateNow each frame, which syncs the look, runs childSpecificUpdating,
 * draws, then runs childSpecificDrawing; ParticleActor, FadeActor and TextActor take their own
 * routes through it. RemoveFromGame disposes the body and geom unless they are the shared
 * PhysiVals defaults, and static helpers build texture and quad arrays against
 * PhysiVals.MyTexture.
 */
using System.Collections.Generic;
using System;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
// The Actor class describes both how a thing will look and how it will react. Basically,
// the most elementary of the game objects.

    public class Actor{

        public delegate void addPointsDelegate(int points);
        public delegate bool onCollisionDelegate(Geom g1, Geom g2, ContactList contactList);
        public delegate void onSeparationDelegate(Geom g1, Geom g2);

        /// <summary>
        /// Score callback that subclasses store and call to report points; ShootinGalleryActor sets
        /// it from its constructor, and it stays null when none is given.
        /// </summary>
        protected addPointsDelegate _addPoints;
        protected onSeparationDelegate _onSeparation;
        protected onCollisionDelegate _onCollision;

        /// <summary>
        /// Private, so subclasses reach the body through the Body property or getBody.
        /// </summary>
        private Body _body;
        protected Geom _geom;
        protected Costume _costume;

        /// <summary>
        /// Sort key: LogsGame sorts ascending each frame, so higher values are updated and drawn
        /// later; the menu art uses 10 and FadeActor uses 20.
        /// </summary>
        public int order = 0;

        



        /// <summary>
        /// Once false, the owning lists in LogsGame and Credits skip updateNow for this actor and
        /// remove and dispose it on their next cleanup pass.
        /// </summary>
        bool _active = true;

        public Body Body{
            get {
                return _body;
            }
            set {
                _body = value;
            }
        }
        /// <summary>
        /// The position is in physics units (meters), not pixels; callers convert with
        /// PhysiVals.toMeters first.
        /// </summary>
        public void SetPosition(Vector2 pos) {
            _body.Position = pos;
        }
        public void ShiftPosition(Vector2 shiftPos) {
            _body.Position += shiftPos;
        }

        public bool Active{
            get {
                return _active;
            }
            set {
                _active = value;
            }
        }

        /// <summary>
        /// Body and costume must be non-null, because updateMyLook dereferences both right away so
        /// the costume is placed before the first frame. The hook also runs once here: FadeActor's
        /// counter goes from -1 to 0 at construction.
        /// </summary>
        protected void setActor(Body myBody, Costume myCostume, Geom myGeom){
            _body = myBody;
            _costume = myCostume;
            _geom = myGeom;
            updateMyLook();
            childSpecificUpdating();
        }

        /// <summary>
        /// Converts the body's meters to pixels and its rotation to degrees for the costume.
        /// </summary>
        private void updateMyLook(){
            _costume.X = PhysiVals.toPixels(_body.Position.X);
            _costume.Y = PhysiVals.toPixels(_body.Position.Y);
            _costume.Rotation = PhysiVals.toDegrees(_body.Rotation);
        }

        /// <summary>
        /// ParticleActor does only its own Update. FadeActor skips the look sync and draws through
        /// drawFade, and TextActor draws through drawChars. Every other actor uses Draw.
        /// childSpecificDrawing comes last so overlays, such as shot marks, land on top of the
        /// costume.
        /// </summary>
        public void updateNow(){
            if (this is ParticleActor){
                ((ParticleActor)this).Update();
            } else {
                // The null checks let actors with no body or costume still run their update and
                // draw hooks.
                if (!(this is FadeActor) && _body != null && _costume != null){
                    updateMyLook();
                }
                childSpecificUpdating();
                
                if (this is FadeActor){
                    ((FadeActor)this).drawFade();
                } else if (this is TextActor){
                    ((TextActor)this).drawChars();
                } else {
                    Draw();
                }
                childSpecificDrawing();
            }
        }

        protected virtual void Draw(){
            if (_costume != null){
                _costume.Draw();
            }
        }

        protected virtual void childSpecificUpdating(){
        }

        protected virtual void childSpecificDrawing(){
        }

        /// <summary>
        /// UVs for the four corners in the order top-left, top-right, bottom-left, bottom-right,
        /// divided by the texture size; times16 reads the inputs as 16-pixel tiles. Example: tlx 1,
        /// w 2, times16 true, texture width 256 gives u from 16/256 = 0.0625 to 48/256 = 0.1875.
        /// </summary>
        public static float[] getTexArray(float tlx, float tly, float w, float h, bool times16){
            float times16mult = times16 ? 16.0f : 1.0f;
            return new float[8]{
                    tlx*times16mult / PhysiVals.MyTexture.Width,
                    tly*times16mult / PhysiVals.MyTexture.Height,
                    (tlx+w)*times16mult / PhysiVals.MyTexture.Width,
                    tly*times16mult / PhysiVals.MyTexture.Height,
                    tlx*times16mult / PhysiVals.MyTexture.Width,
                    (tly+h)*times16mult / PhysiVals.MyTexture.Height,
                    (tlx+w)*times16mult / PhysiVals.MyTexture.Width,
                    (tly+h)*times16mult / PhysiVals.MyTexture.Height
                };
        }

        /// <summary>
        /// Always uses tile units and pulls the right and bottom edges in by one pixel. Example:
        /// tlx 16, w 16 on a 512-wide texture gives u from 256/512 = 0.5 to 511/512.
        /// </summary>
        public static float[] getTexArray(int tlx, int tly, int w, int h){
                return new float[8]{
                    (float)(tlx*16) / PhysiVals.MyTexture.Width,
                    (float)(tly*16) / PhysiVals.MyTexture.Height,
                    ((tlx+w)*16-1f) / PhysiVals.MyTexture.Width,
                    (float)(tly*16) / PhysiVals.MyTexture.Height,
                    (float)(tlx*16) / PhysiVals.MyTexture.Width,
                    ((tly+h)*16-1f) / PhysiVals.MyTexture.Height,
                    ((tlx+w)*16-1f) / PhysiVals.MyTexture.Width,
                    ((tly+h)*16-1f) / PhysiVals.MyTexture.Height
                };
        }

        public static float[] getImageShapeArray(float tx, float ty, float w, float h){
            return getImageShapeArray(tx,ty,w,h,true);
        }

        /// <summary>
        /// Quad centered on (tx, ty), with its corners in the same order as getTexArray so each
        /// vertex lines up with its UV; the 3D form adds z = 0.
        /// </summary>
        public static float[] getImageShapeArray(float tx, float ty, float w, float h, bool threeDim){
            return (threeDim ?
                new float[12]{
                    tx - w/2, ty - h/2, 0,
                    tx + w/2, ty - h/2, 0,
                    tx - w/2, ty + h/2, 0,
                    tx + w/2, ty + h/2, 0
                }
                :
                new float[8]{
                    tx - w/2, ty - h/2,
                    tx + w/2, ty - h/2,
                    tx - w/2, ty + h/2,
                    tx + w/2, ty + h/2
                }
                );
        }

        /// <summary>
        /// Corners go around the perimeter (TL, TR, BR, BL), unlike the strip order of the image
        /// arrays, and are converted to meters for polygon bodies and geoms.
        /// </summary>
        public static Vertices getVertices(float tx, float ty, float w, float h){
            Vertices ret = new Vertices();
            ret.Add(PhysiVals.toMeters(new Vector2(tx - w/2, ty - h/2)));
            ret.Add(PhysiVals.toMeters(new Vector2(tx + w/2, ty - h/2)));
            ret.Add(PhysiVals.toMeters(new Vector2(tx + w/2, ty + h/2)));
            ret.Add(PhysiVals.toMeters(new Vector2(tx - w/2, ty + h/2)));
            return ret;
        }

        /// <summary>
        /// A null array1 returns array2 itself, uncopied; array2 must not be null, since its Length
        /// is read.
        /// </summary>
        public static float[] concatArray(float[] array1, float[] array2){
            if (array1 == null){
                return array2;
            }
            float[] ret = new float[array1.Length + array2.Length];
            array1.CopyTo(ret,0);
            array2.CopyTo(ret,array1.Length);
            return ret;
        }

        public Body getBody() {
            return _body;
        }

        public Costume getCostume() {
            return _costume;
        }

        /// <summary>
        /// The subclass hook runs first so child objects go before the body. The PhysiVals defaults
        /// are shared, not owned by one actor, so they are not disposed.
        /// </summary>
        public void RemoveFromGame(){
            childSpecificRemoveFromGame();
            if (_geom != PhysiVals.defaultGeom){
                _geom.Dispose();
            }
            if (_body != PhysiVals.defaultBody){
                _body.Dispose();
            }
        }
        protected virtual void childSpecificRemoveFromGame(){
        }

    }
}
