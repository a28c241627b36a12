/*
 * Runs the high-score screen. The constructor lays out a border, a gloss strip, a title block and
 * three score lines read from Settings. It also builds camera and return buttons and two rotated
 * title images, which are kept outside the shared list. Click turns touch coordinates into either
 * a snapshot request or the done flag. Each Update updates the list, then either the title images
 * while a snapshot is pending (raising TakeSnapshot) or the buttons and any snapshot message.
 * FinishSnapshot ends the pending state and shows a timed result banner, and RemoveFromGame tears
 * everything down.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    class HighScores
    {
        #region Members

        /// <summary>
        /// Actors updated every frame whatever the snapshot state. The buttons and rotated titles
        /// are held separately because Update swaps between them.
        /// </summary>
        List<Actor> drawnActors = new List<Actor>();

        ArtActor cameraActor;
        ArtActor returnActor;

        ArtActor torratoActor;
        ArtActor shootinActor;

        /// <summary>
        /// Set by a click on the camera button and cleared only by FinishSnapshot. While it is
        /// true, Update hides the buttons and shows the titles instead.
        /// </summary>
        bool _startSnapshot;
        bool _takeSnapshot;

        ArtActor snapBG;
        TextActor snapTaken;

        public bool done;

        #endregion

        #region Constructor

        public HighScores()
        {
            //Create border actor
            ArtActor borderActor = new ArtActor();
            borderActor.setArtActor(new Vector2(240, 320), Actor.getImageShapeArray(0, 0, 300, 160), Actor.getTexArray(14, 30, 2, 2));
            drawnActors.Add(borderActor);

            //Create camera actor
            cameraActor = new ArtActor();
            // Centred at x 52 with width 104, so it spans x 0 to 104, matching the X < 104 test in
            // Click.
            cameraActor.setArtActor(new Vector2(52, 478), Actor.getImageShapeArray(0, 0, 104, 83.2f), Actor.getTexArray(24, 0, 5, 4));

            //Create return actor
            returnActor = new ArtActor();
            returnActor.setArtActor(new Vector2(52, 578), Actor.getImageShapeArray(0, 0, 104, 83.2f), Actor.getTexArray(30, 2, 2, 2));

            //Create gloss actor
            ArtActor glossActor = new ArtActor();
            glossActor.setArtActor(new Vector2(240, 49.5f), Actor.getImageShapeArray(0, 0, 384, 96), Actor.getTexArray(16, 24, 16, 4));
            drawnActors.Add(glossActor);

            //Create title actors
            torratoActor = new ArtActor();
            // The two title images sit near the left and right edges, turned 90 and 270 degrees.
            // They are updated only while a snapshot is pending.
            torratoActor.setArtActor(new Vector2(55.8f, 350), Actor.getImageShapeArray(0, 0, 460.8f, 115.2f), Actor.getTexArray(0, 24, 16, 4));
            torratoActor.Body.Rotation = PhysiVals.toRadians(90);

            shootinActor = new ArtActor();
            shootinActor.setArtActor(new Vector2(439.2f, 350), Actor.getImageShapeArray(0, 0, 480, 81.6f), Actor.getTexArray(0, 28, 20, 4));
            shootinActor.Body.Rotation = PhysiVals.toRadians(270);
            shootinActor.getCostume().TexNum = 1;

            drawnActors.Add(new TextBlockActor(new Vector2(240, 260), "Target Shootin' LITE", 0.6f, 1, true));
            // Each line shows element 0 of the stored score array for that duration.
            drawnActors.Add(new TextActor(new Vector2(240, 300), "30Sec: " + Settings.TargetsHS30[0], 0.6f));
            drawnActors.Add(new TextActor(new Vector2(240, 340), "60Sec: " + Settings.TargetsHS60[0], 0.6f));
            drawnActors.Add(new TextActor(new Vector2(240, 380), "180Sec: " + Settings.TargetsHS180[0], 0.6f));
        }

        #endregion

        #region Public Methods

        public bool TakeSnapshot
        {
            get
            {
                return _takeSnapshot;
            }
            set
            {
                _takeSnapshot = value;
            }
        }

        public void Click(float X, float Y)
        {
            // Hit bands are 64 pixels tall around each button centre. The camera at y 478 gives
            // 446 to 510, and the return button at 578 gives 546 to 610. A point exactly on a band
            // edge matches neither.
            if (X < 104)
            {
                if (Y > 446 && Y < 510)
                {
                    _startSnapshot = true;
                }
                if (Y > 546 && Y < 610)
                {
                    done = true;

                    Sounds.Pop();
                }
            }
        }

        public void Update()
        {
            foreach (Actor actor in drawnActors)
            {
                if (actor.Active)
                {
                    actor.updateNow();
                }
            }

            // Pending snapshot: any earlier banner and message are removed at once, and only the
            // titles are updated besides the list. TakeSnapshot is raised on every update until
            // FinishSnapshot clears it.
            if (_startSnapshot)
            {
                if (snapBG != null)
                {
                    snapBG.RemoveFromGame();
                    snapBG = null;
                }

                if (snapTaken != null)
                {
                    snapTaken.RemoveFromGame();
                    snapTaken = null;
                }

                torratoActor.updateNow();
                shootinActor.updateNow();

                _takeSnapshot = true;
            }
            else
            {
                cameraActor.updateNow();
                returnActor.updateNow();

                // The banner deactivates after its 100-frame countdown and is removed here on the
                // following update. The message is removed once it reports itself inactive.
                if (snapBG != null)
                {
                    if (snapBG.Active)
                    {
                        snapBG.updateNow();
                    }
                    else
                    {
                        snapBG.RemoveFromGame();
                        snapBG = null;
                    }
                }

                if (snapTaken != null)
                {
                    if (snapTaken.Active)
                    {
                        snapTaken.updateNow();
                    }
                    else
                    {
                        snapTaken.RemoveFromGame();
                        snapTaken = null;
                    }
                }
            }
        }
        /// <summary>
        /// loc is the saved location, or null to show the failure text instead.
        /// </summary>
        public void FinishSnapshot(string loc)
        {
            _startSnapshot = false;
            _takeSnapshot = false;

            snapBG = new ArtActor();
            snapBG.setArtActor(new Vector2(240, 468), Actor.getImageShapeArray(0, 0, 400, 140), Actor.getTexArray(30, 0, 1, 1));
            // After 100 updates the banner goes inactive and Update removes it.
            snapBG.SetLiveFrames(100);

            if (loc != null)
            {
                snapTaken = new TextActor(new Vector2(240, 478), "Snapshot saved at\n" + loc, 0.5f);
            }
            else
            {
                snapTaken = new TextActor(new Vector2(240, 478), "COULD NOT save snapshot", 0.5f);
            }

            snapTaken.StartMove(-50, 100);
        }

        public void RemoveFromGame()
        {
            // The increment clause runs i-- then i++, leaving i at 0. Each pass therefore removes
            // the current first element until the list is empty.
            for (int i = 0; i < drawnActors.Count; i--, i++)
            {
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }
            // These four actors are not in drawnActors, so they are removed one by one here.
            cameraActor.RemoveFromGame();
            returnActor.RemoveFromGame();
            torratoActor.RemoveFromGame();
            shootinActor.RemoveFromGame();

            if (snapBG != null)
            {
                snapBG.RemoveFromGame();
                snapBG = null;
            }

            if (snapTaken != null)
            {
                snapTaken.RemoveFromGame();
                snapTaken = null;
            }
        }

        #endregion
    }
}
