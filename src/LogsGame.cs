/*
 * Runs a timed log-shooting game on GameClass. StartGame lists the menu art and a spinning first
 * log and builds two static side walls. Each Update spawns a log while time remains and the list
 * is short, culls inactive actors, sorts by order, updates them and then the score, timer and
 * multiplier texts. Click queries the physics world at the pointer: a log is split into two
 * smaller logs with a bang, any hit raises the multiplier to at most 9, and a miss resets it to 1.
 * The game is done once time is up and no LogActor is left.
 */
using System;

using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
    // OKAY. There's a lot of shit in here that will probably eventually be generalized so as to
    // apply to a bunch of different games without much extra work (GENERIC GAMES!). So anything that
    // seems like it has potential that way ought to be commented, in-depth, for the sake of
    // simple cut-n-paste par exemple.

    class LogsGame : GameClass{

        /// <summary>
        /// The walls are not in drawnActors, so they are neither drawn nor updated here, and Close
        /// disposes them on its own.
        /// </summary>
        private ArbitraryStaticActor leftWall;
        private ArbitraryStaticActor rightWall;

        private LogActor BigLog;

        /// <summary>
        /// Chains to the parameterless constructor, then sets the countdown.
        /// </summary>
        public LogsGame(int sec) : this(){
            SetTimer(sec);
        }

        public LogsGame(){
        }

        /// <summary>
        /// Walls 20 px wide and 680 tall, centered at x 10 and x 470, so they span x 0 to 20 and
        /// 460 to 480.
        /// </summary>
        private void makeWalls(){
            leftWall = new ArbitraryStaticActor();
            leftWall.setArbitraryStaticActorBox(new Vector2(10,320),
                                                    20,
                                                    680,
                                                    true,
                                                    0);
            rightWall = new ArbitraryStaticActor();
            rightWall.setArbitraryStaticActorBox(new Vector2(470,320),
                                                    20,
                                                    680,
                                                    true,
                                                    0);
        }

        public override void StartGame(){
            ArtActor menuActor = new ArtActor();
            menuActor.setMenuActor(new Vector2(240,31));
            menuActor.order = 10;
            drawnActors.Add(menuActor);

            BigLog = new LogActor(AddPoints);
            // setLogActor takes meters, so the pixel spawn point is converted first, unlike
            // ArbitraryStaticActor, which converts internally.
            BigLog.setLogActor(PhysiVals.toMeters(new Vector2(240,-10)),1.0f,new Vector2(0,0));
            BigLog.getBody().ApplyTorque(1000);
            drawnActors.Add(BigLog);
            makeWalls();
        }

        public override void Update(){
            base.Update();
            // After the timer runs out, the game keeps going until the last LogActor has left the
            // list.
            if (secondsLeft <= 0){
                if (!drawnActors.Exists(delegate(Actor a){
                    if (a is LogActor) return true; else return false;
                    })) {
                    Done = true;
                    return;
                }
            }

            // The menu art counts toward the list, so while it stays listed a new log appears only
            // when no log or bang is present.
            if (secondsLeft > 0 && drawnActors.Count < 2){
                LogActor log = new LogActor(AddPoints);
                log.setLogActor(PhysiVals.toMeters(new Vector2(240,-100)),1.0f,new Vector2(0,0));
                drawnActors.Add(log);
            }

            // Removing at i and stepping back keeps the next actor from being skipped.
            for (int i = 0; i < drawnActors.Count; i++){
                if (!drawnActors[i].Active){
                    drawnActors[i].RemoveFromGame();
                    drawnActors.RemoveAt(i);
                    i--;
                }
            }

            // Ascending order: logs (0) first, then the menu (10), then fades (20). List.Sort is
            // not stable, so actors with equal order may swap places.
            drawnActors.Sort(delegate(Actor a1, Actor a2) {return a1.order - a2.order;});

            foreach (Actor a in drawnActors){
                if (a.Active){
                    a.updateNow();
                }
            }

            // The HUD texts are not in the list and are updated last, after every actor.
            PointsText.updateNow();
            SecondsText.updateNow();
            MultiplierText.updateNow();

        }

        public override void Click(int x, int y){
            Geom geom;
            // Click coordinates are in pixels and are converted to meters for the world query.
            geom = PhysiVals.World.Collide(PhysiVals.toMeters(x),PhysiVals.toMeters(y));
            if (geom != null){ // If we hit a log.
                if (geom.Tag is LogActor){
                    LogActor l = (LogActor)geom.Tag;
                    SplitLog(l);
                }
                // Any geom hit raises the multiplier, walls included, and not just logs.
                _multiplier++;
                if (_multiplier > 9){
                    _multiplier = 9;
                }
            } else { // Clicked an empty spot.
                _multiplier = 1;
                Sounds.BeepBoopBoop();
            }

            // The multiplier text is rebuilt on every click, right-justified at pixel (467, 32).
            MultiplierText = new TextActor(new Vector2(467,32),_multiplier.ToString(),0.7f,TextActor.HJustified.Right);
            

        }

        public override int GetScore(){
            return _points;
        }

        /// <summary>
        /// hsMode 0, 1 and 2 select the 30, 60 and 180 tables; any other value throws on both read
        /// and write.
        /// </summary>
        public override int[] HighScores{
            get {
                if (hsMode == 0){
                    return Settings.LogsHS30;
                } else if (hsMode == 1){
                    return Settings.LogsHS60;
                } else if (hsMode == 2){
                    return Settings.LogsHS180;
                } else {
                    throw new Exception("High Score table for " + hsMode.ToString() + " not found!");
                }
            }
            set {
                if (hsMode == 0){
                    Settings.LogsHS30 = value;
                } else if (hsMode == 1){
                    Settings.LogsHS60 = value;
                } else if (hsMode == 2){
                    Settings.LogsHS180 = value;
                } else {
                    throw new Exception("High Score table for " + hsMode.ToString() + " not found(writing)!");
                }
            }
        }

        public override void Close(){
            base.Close();
            // The i--, i++ step keeps i at 0, emptying the list from the front.
            for (int i = 0; i < drawnActors.Count; i--,i++){
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }
            leftWall.RemoveFromGame();
            rightWall.RemoveFromGame();
        }

        /// <summary>
        /// Each LogActor holds this method as its callback, and points are multiplied by the
        /// multiplier at the moment they are awarded. Example: 4 points at multiplier 3 add 12.
        /// </summary>
        public override void AddPoints(int pts){
            _points += pts * _multiplier;
            PointsText = new TextActor(new Vector2(110,32),_points.ToString(),0.7f,TextActor.HJustified.Right);
        }

        void SplitLog(LogActor log){
            // A log splits only while half its scale is at least 0.0625. Children take scale /
            // 1.5, so from 1.0 the chain goes 0.667, 0.444, 0.296, 0.198, 0.132, 0.088, and 0.088
            // no longer splits. The Active check stops a log from splitting twice.
            if (log.Active && log.Scale/2 >= 0.0625f){
                LogActor newLog;
                Vector2 p = log.Body.Position;
                // Children are offset sideways by a tenth of the scaled log width and given
                // mirrored velocities (±10, -15) with the parent's rotation.
                p.X +=  PhysiVals.toMeters(log.WIDTH)/10*log.Scale;
                newLog = new LogActor(AddPoints);
                newLog.setLogActor(p,log.Scale/1.5f,new Vector2(10,-15));
                newLog.Body.Rotation = log.Body.Rotation;
                drawnActors.Add(newLog);

                p = log.Body.Position;
                p.X -=  PhysiVals.toMeters(log.WIDTH)/10*log.Scale;
                newLog = new LogActor(AddPoints);
                newLog.setLogActor(p,log.Scale/1.5f,new Vector2(-10,-15));
                newLog.Body.Rotation = log.Body.Rotation;
                drawnActors.Add(newLog);
                Sounds.Shotgun1();
                ArtActor bang = new ArtActor();
                bang.setBangActor(PhysiVals.toPixels(log.Body.Position),log.Scale*5,3);
                drawnActors.Add(bang);
                // The parent is culled on the next Update's cleanup pass.
                log.Active = false;
            }
        }
    }
}
