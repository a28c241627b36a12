/*
 * Makes an actor that draws its costume with a fade ratio that changes each frame and deactivates
 * itself after a set number of updates. It uses a static body at pixel (240, 320) and the shared
 * default geom, so RemoveFromGame leaves that geom alone. Its order of 20 sorts it after actors
 * with lower order.
 */
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
    // FadeActors magically fade out once they're created.
    class FadeActor : Actor{

        public int _liveFrames;
        public int _curFrame = -1;
        public bool _fadeIn;
        public float _fadeRatio;

        /// <summary>
        /// With fadeIn true the ratio falls from 1 toward 0; with false it climbs from 0 toward 1.
        /// </summary>
        public FadeActor(int frames, bool fadeIn){ // fadeIn means the reverse of what you think it does.
            _liveFrames = frames;
            _fadeIn = fadeIn;
            order = 20;

            Body body = BodyFactory.Instance.CreateBody(1,1);

            body.IsStatic = true;
            body.Position = PhysiVals.toMeters(new Vector2(240,320));

            Costume cos = new Costume();

            setActor(body,cos,PhysiVals.defaultGeom);
        }

        /// <summary>
        /// The counter starts at -1, and setActor's hook call makes it 0. When it reaches
        /// _liveFrames the actor goes inactive without changing the ratio, so the last value drawn
        /// is (n-1)/n. Example: n = 5, fadeIn false gives 0, 0.2 … 0.8.
        /// </summary>
        protected override void childSpecificUpdating(){
            base.childSpecificUpdating();
            _curFrame++;
            if (_curFrame == _liveFrames){
                Active = false;
            } else {
                if (_fadeIn){
                    _fadeRatio = 1 - (((float)_curFrame)/_liveFrames);
                } else {
                    _fadeRatio = ((float)_curFrame)/_liveFrames;
                }
            }
        }

        public void drawFade(){
            _costume.DrawFade(_fadeRatio);
        }

    }
}
