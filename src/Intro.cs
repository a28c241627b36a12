/*
 * Runs the title screen with world gravity set to zero, a bobbing logo and a click-to-start
 * prompt. Each Update steers the logo, sometimes fires a random click at it, drops inactive actors
 * and updates the rest. RemoveFromGame clears the actors and restores the gravity saved at
 * construction, so it must be called before another mode starts.
 */
using FarseerGames.FarseerPhysics.Mathematics;
using System.Collections.Generic;


namespace ShootinGallery {
  class Intro {
    ShootinGalleryActor shootinGalleryActor;
    ArtActor clickToStartActor;
    public bool done = false;
    List<Actor> drawnActors = new List<Actor>();
    Vector2 _oldGravity;

    public Intro() {
      shootinGalleryActor = new ShootinGalleryActor();
      clickToStartActor = new ArtActor();


      _oldGravity = PhysiVals.World.Gravity;
      PhysiVals.World.Gravity = PhysiVals.toMeters(new Vector2(0, 0));
      
      shootinGalleryActor.setShootinGalleryActor(new Vector2(240, 100), 1.5f, new Vector2(0, 0f));
      drawnActors.Add(shootinGalleryActor);

      Costume clickToStartCostume = new Costume();

      clickToStartCostume.addFrame(new Frame(Actor.getImageShapeArray(0, 0, 256, 128), Actor.getTexArray(16, 0, 8, 4)));
      clickToStartCostume.addFrame(new Frame(true));
      clickToStartCostume.SetFrameRotationInterval(30);
      clickToStartActor.setArtActor(new Vector2(240, 550), clickToStartCostume);

      drawnActors.Add(clickToStartActor);


    }
    int _frameNum = 0;
    public void Update() {
      _frameNum++;
      // Screen y grows downward, so below 320 pixels the logo is pushed up and above 150 it is
      // pushed down, keeping it in that band.
      float logoY = shootinGalleryActor.getBody().Position.Y;
      if(logoY > PhysiVals.toMeters(320)){
        shootinGalleryActor.getBody().ApplyForce(new Vector2(0, -25));
      }
      else if(logoY < PhysiVals.toMeters(150)){
        shootinGalleryActor.getBody().ApplyForce(new Vector2(0, 25));
      }
      // After 100 frames each Update has a 9-in-100 chance (values 91 to 99) to click within 128
      // pixels left or right and 64 up or down of the logo's centre.
      if(PhysiVals.rand.Next(0,100) > 90 && _frameNum > 100){
        shootinGalleryActor.Click((int)(PhysiVals.toPixels(shootinGalleryActor.Body.Position.X)+PhysiVals.rand.Next(256)-128),
          (int)(PhysiVals.toPixels(shootinGalleryActor.Body.Position.Y) + PhysiVals.rand.Next(128) -64));
      }
      for(int i=0 ; i<drawnActors.Count ; i++){
        if(!drawnActors[i].Active){
          drawnActors[i].RemoveFromGame();
          drawnActors.RemoveAt(i);
          // Stepping back keeps the actor that slid into index i from being skipped.
          i--;
        }
      }
      foreach (Actor a in drawnActors) {
        if (a.Active)
          a.updateNow();
      }
      	
    }

    public void RemoveFromGame() {
      // The i--, i++ step leaves i at 0, so each pass removes the first actor until the list is
      // empty.
      for (int i = 0; i < drawnActors.Count; i--, i++) {
        drawnActors[i].RemoveFromGame();
        drawnActors.RemoveAt(i);
      }
      PhysiVals.World.Gravity = _oldGravity;
		}
	}
}
