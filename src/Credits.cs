/*
 * Plays a scripted credits roll. Each Update bumps a frame counter, and at set frame numbers it
 * spawns text blocks low on screen or adds and removes a horizontal ceiling. Under the reversed
 * gravity set in the constructor the text floats up, stacks under the ceiling, and drifts off the
 * top once the ceiling goes. Actors above pixel y -50, or inactive, are removed and disposed. The
 * constructor swaps world gravity and RemoveFromGame restores it, so each Credits instance must
 * end with RemoveFromGame.
 */
using System.Collections.Generic;

using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery{
    class Credits{
        /// <summary>
        /// World gravity as it was at construction, put back by RemoveFromGame.
        /// </summary>
        Vector2 _oldGravity;
        int _frameNum = 0;
        string[] _credits = new string[]{"Credits","GRAPHICS","graphics-studio.example"};
        /// <summary>
        /// Holds only the most recent ceiling; RemoveCeiling marks that one and no earlier one.
        /// </summary>
        ArbitraryStaticActor ceiling;
        public bool done = false;
        List<Actor> drawnActors = new List<Actor>();

        public Credits(){
            _oldGravity = PhysiVals.World.Gravity;
            // A negative Y gravity makes bodies rise toward pixel y 0, which the y -50 removal
            // check relies on.
            PhysiVals.World.Gravity = PhysiVals.toMeters(new Vector2(0,-250));
        }

        public void Update(){
            _frameNum++;
            // Frame-driven script. Example: frame 1 adds a ceiling whose bottom edge is at pixel y
            // 240 plus the heading, frame 100 lets it go, and frame 110 spawns the next text.
            switch (_frameNum){
                case 1:
                    AddCeiling(240);
                    AddText("Credits",1.5f,1);
                    break;
                case 100:
                    RemoveCeiling();
                    break;
                case 110:
                    AddText("GRAPHICS:",1,20);
                    break;
                case 150:
                    AddCeiling(240);
                    AddText("Dana Merrow",1,10);
                    break;
                case 250:
                    RemoveCeiling();
                    break;
                case 260:
                    AddText("MUSIC:",1,20);
                    break;
                case 300:
                    AddCeiling(240);
                    AddText("Velvet Static",1,5);
                    break;
                case 350:
                    AddText("(http://www.music-artist.example)",0.6f,1);
                    break;
                case 450:
                    RemoveCeiling();
                    break;
                case 460:
                    AddText("SPECIAL THANKS:",1,100);
                    break;
                case 500:
                    AddText("Farseer Physics",1,50);
                    break;
                case 520:
                    AddCeiling(40);
                    break;
                case 550:
                    AddText("Rowan Ellery",1,25);
                    break;
                case 600:
                    AddText("Flint Particles",1,12);
                    break;
                case 650:
                    AddText("Jello Physics",1,6);
                    break;
                case 700:
                    AddText("stock.xchng",1,3);
                    break;
                case 750:
                    AddText("SoundSnap");
                    break;
                case 850:
                    RemoveCeiling();
                    break;
                case 950:
                    // Example: the fade counter is 0 after construction and reaches 5 on frame
                    // 954, going inactive; frame 955 culls it and sets done. With fadeIn false its
                    // ratio climbs 0.2 to 0.8.
                    drawnActors.Add(new FadeActor(5,false));
                    break;
                case 955:
                    done = true;
                    break;
            }
            // Cleanup runs before updating so removed actors are not drawn; i-- keeps the element
            // that shifts into slot i from being skipped.
            for (int i = 0; i < drawnActors.Count; i++){
                if (!drawnActors[i].Active || PhysiVals.toPixels(drawnActors[i].Body.Position.Y) < -50){
                    drawnActors[i].RemoveFromGame();
                    drawnActors.RemoveAt(i);
                    i--;
                }
            }
            foreach (Actor a in drawnActors){
                if (a.Active){
                    a.updateNow();
                }
            }

        }

        void AddCeiling(float vPos){
            AddCeiling(ref ceiling,vPos);
        }

        /// <summary>
        /// The ref overload stores the new box in the field. The box is 480 by 10 centered at x
        /// 240, y vPos - 5, so its bottom edge sits at vPos; restitution 0.1 keeps the text from
        /// bouncing much.
        /// </summary>
        void AddCeiling(ref ArbitraryStaticActor a, float vPos){
            a = new ArbitraryStaticActor();
            a.setArbitraryStaticActorBox(new Vector2(240,vPos-5),480,10,true,0,1,null,0.1f);
            drawnActors.Add(a);
        }

        void RemoveCeiling(){
            RemoveCeiling(ref ceiling);
        }

        /// <summary>
        /// Only flags the ceiling; Update's cleanup pass disposes it and drops it from the list.
        /// </summary>
        void RemoveCeiling(ref ArbitraryStaticActor a){
            a.Active = false;
        }

        void AddText(string text){
            AddText(text,1,1);
        }

        /// <summary>
        /// Text starts at pixel (240, 700), horizontally centered in a 480-wide world, and rises
        /// from there.
        /// </summary>
        void AddText(string text,float scale, float mass){
            TextBlockActor tba = new TextBlockActor(new Vector2(240,700),text,scale,mass,false);
            drawnActors.Add(tba);
        }

        public void RemoveFromGame(){
            // The i--, i++ step leaves i at 0, so each pass removes the first entry until the list
            // is empty.
            for (int i = 0; i < drawnActors.Count; i--,i++){
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }
            PhysiVals.World.Gravity = _oldGravity;
        }

        /// <summary>
        /// Sets the same flag as frame 955, ending the roll early.
        /// </summary>
        public void Finish(){
            done = true;
        }


    }

}
