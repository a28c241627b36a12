/*
 * Plays the intro logo animation with real physics. The constructor saves the world gravity,
 * replaces it with a downward pull of 250 converted from pixels, and gives the first logo an
 * upward impulse. The second logo is pushed upward by a force reapplied on every Update. Update
 * sets done once the first logo's body passes y 700 pixels, drops inactive actors and updates the
 * rest. RemoveFromGame clears the actors and puts the saved gravity back, so it has to run before
 * other scenes rely on the world's gravity.
 */
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Mathematics;
using OpenGLES;
using FarseerGames.FarseerPhysics.Factories;

namespace ShootinGallery
{
    class Logo
    {
        #region Members

        List<Actor> drawnActors = new List<Actor>();
        ArbitraryStaticActor torratoActor;
        ArbitraryStaticActor gamesActor;
        /// <summary>
        /// World gravity as it was before this scene changed it; restored in RemoveFromGame.
        /// </summary>
        Vector2 _oldGravity;

        public bool done;

        #endregion

        #region Constructor

        public Logo()
        {
            torratoActor = new ArbitraryStaticActor();
            gamesActor = new ArbitraryStaticActor();

            _oldGravity = PhysiVals.World.Gravity;
            PhysiVals.World.Gravity = PhysiVals.toMeters(new Vector2(0, 250));

            torratoActor.setArbitraryStaticActorBox(new Vector2(240, 250), 384.0f, 96.0f, false, 0, 5, Actor.getTexArray(0, 24, 16, 4), 0.3f);
            gamesActor.setArbitraryStaticActorBox(new Vector2(240, 500), 336.0f, 96.0f, false, 0, 4, Actor.getTexArray(0, 28, 14, 4), 0.3f);

            torratoActor.getBody().ApplyImpulse(new Vector2(0, -50));

            drawnActors.Add(torratoActor);
            drawnActors.Add(gamesActor);
        }

        #endregion

        #region Public Methods

        public void Update()
        {
            // Applied again every frame because a Farseer force acts for one step only, whereas
            // the constructor's impulse is a one-off.
            gamesActor.getBody().ApplyForce(new Vector2(0, -90));

            // Screen y grows downward here, so this fires once the first logo has fallen below 700
            // pixels.
            if (torratoActor.getBody().Position.Y > PhysiVals.toMeters(700))
            {
                done = true;
            }

            for (int i = 0; i < drawnActors.Count; i++)
            {
                if (!drawnActors[i].Active)
                {
                    drawnActors[i].RemoveFromGame();
                    drawnActors.RemoveAt(i);
                    // Step back so the element shifted into slot i is not skipped.
                    i--;
                }
            }

            foreach (Actor actor in drawnActors)
            {
                if (actor.Active)
                {
                    actor.updateNow();
                }
            }
        }

        public void RemoveFromGame()
        {
            // Net change to i is zero, so this keeps removing the first element until none remain.
            for (int i = 0; i < drawnActors.Count; i--, i++)
            {
                drawnActors[i].RemoveFromGame();
                drawnActors.RemoveAt(i);
            }

            PhysiVals.World.Gravity = _oldGravity;
        }

        #endregion
    }
}
