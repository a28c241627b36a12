/*
 * Sets up a static rectangular physics body 480 by 640 pixels in size. It builds a one-frame
 * costume whose image layout depends on the vertical flag, then passes the body, the costume and
 * the shared default geom to the base actor through setActor.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Factories;

namespace ShootinGallery
{
    class BackgroundActor:Actor
    {
        Random rand = new Random();
        
        public BackgroundActor()
        {
        }
        /// <summary>
        /// sets up the background to appear
        /// </summary>
        public void setBackgroundActor(bool vertical, int tlx, int tly)
        {

            Vertices verts = new Vertices();

            verts.Add(PhysiVals.toMeters(new Vector2(-240, -320)));
            verts.Add(PhysiVals.toMeters(new Vector2(240, -320)));
            verts.Add(PhysiVals.toMeters(new Vector2(240, 320)));
            verts.Add(PhysiVals.toMeters(new Vector2(-240, 320)));
            Body b = BodyFactory.Instance.CreatePolygonBody(verts, 1);
            b.IsStatic = true;
            // The vertices are centred on the origin, so this position puts the box's top-left
            // corner at pixel (0, 0).
            b.Position = PhysiVals.toMeters(new Vector2(240, 320));

            Costume cos = new Costume();
            Geom g = PhysiVals.defaultGeom;
            b.Tag = this;

            float[] frameVerts;
            // Vertical mode stacks two image shapes offset by -320 and 320 on y; otherwise a
            // single quad 960 pixels wide is listed directly.
            if (vertical)
                frameVerts = concatArray(getImageShapeArray(0, -320, 480, 640), getImageShapeArray(0, 320, 480, 640));
            else
                frameVerts = new float[]{-480, -320, 0,
                                    480, -320, 0,
                                    -480, 320, 0,
                                    480, 320, 0};
            float[] tex;
            // Both vertical halves use the same texture region taken from (tlx, tly); horizontal
            // mode uses a single region with 8 as its third argument.
            if (vertical)
                tex = concatArray(getTexArray(tlx,tly,4,8), getTexArray(tlx, tly, 4, 8));
            else
                tex = getTexArray(tlx, tly, 8, 8);


            Frame frame = new Frame();
            frame.setFrame(frameVerts, tex);
            cos.addFrame(frame);

            setActor(b, cos, g);
        }





        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();

        }
    }
}
