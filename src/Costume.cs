/*
 * Draws a sprite made of one or more Frames with OpenGL ES at a position and rotation, and can
 * cycle through the frames after a set number of draws. Draw runs PreDraw to advance the frame
 * counter and skips blank frames. It then runs SetupDraw to reset the transform and bind the
 * texture, ActualDraw to issue the triangle strip, DrawDebugShapes to optionally outline the
 * physics vertices, and PostDraw to clear the current texture. Text uses the same setup split into
 * StartDrawChar, any number of DrawChar calls whose translations add up, and EndDrawChar. DrawFade
 * reuses the setup to draw a translucent white rectangle instead of a frame.
 */
using System;

namespace ShootinGallery
{
    public class Costume
    {
        /// <summary>
        /// Physics outline in pixels, flattened as x,y pairs; only the debug drawing reads it.
        /// </summary>
        private float[] _verts;
        private System.Collections.Generic.List<Frame> frames;
        private bool _drawDebug = false;
        private int _curframe = 0;
        private int _framecount = 0;
        /// <summary>
        /// -1 turns frame cycling off; otherwise PreDraw uses it to decide how many draws each
        /// frame lasts.
        /// </summary>
        private int _frameRotationInterval = -1;
        /// <summary>
        /// Draws since the last frame change; starts at -1 so the first PreDraw makes it 0.
        /// </summary>
        private int _timesDrawn = -1;
        protected float _x;
        protected float _y;
        protected float _rotation;
        private int _texNum;
        /// <summary>
        /// Extra translation applied after SetupDraw when drawing characters; Zero means none is
        /// applied.
        /// </summary>
        public FarseerGames.FarseerPhysics.Mathematics.Vector2 _textOffset = 
            FarseerGames.FarseerPhysics.Mathematics.Vector2.Zero;

        public Costume()
        {
            frames = new System.Collections.Generic.List<Frame>();
        }
        public Costume(Frame frame)
        {
            frames = new System.Collections.Generic.List<Frame>();
            frames.Add(frame);
            _framecount++;
        }

        public FarseerGames.FarseerPhysics.Collisions.Vertices Verts
        {
            set
            {
                // Each vertex becomes two floats converted to pixels, so 4 vertices give an
                // 8-float array.
                _verts = new float[value.Count * 2];
                for (int i = 0; i < value.Count; i++)
                {
                    _verts[i * 2] = PhysiVals.toPixels(value[i].X);
                    _verts[i * 2 + 1] = PhysiVals.toPixels(value[i].Y);
                }
            }
        }

        public bool DrawDebug
        {
            get
            {
                return _drawDebug;
            }
            set
            {
                _drawDebug = value;
            }
        }
        public int Curframe
        {
            get
            {
                return _curframe;
            }
            set
            {
                // Indexes at or past Framecount clamp to the last frame, e.g. with 3 frames
                // setting 5 stores 2.
                _curframe = value < _framecount ? value : _framecount-1;
            }
        }
        public int Framecount
        {
            get
            {
                return _framecount;
            }
        }
		
		public float X
		{
			get { return _x; }
			set { _x = value; }
		}
		
		public float Y
		{
			get { return _y; }
			set { _y = value; }
		}
		
		public float Rotation
		{
			get { return _rotation; }
			set { _rotation = value; }
		}

        /// <summary>
        /// Frames are only added here or in the one-frame constructor, and both keep _framecount
        /// equal to the list size.
        /// </summary>
        public void addFrame(Frame frame)
        {
            frames.Add(frame);
            _framecount++;
        }
        public void SetFrameRotationInterval(int interval)
        {
            _frameRotationInterval = interval;
        }

        public int TexNum
        {
            get { return _texNum; }
            set { _texNum = value; }
        }

        private void PreDraw()
        {
            //handle frame rotation
            _timesDrawn++;
            // With an interval of 2 the counter reads 0,1,2,3 over four draws and exceeds 2 on the
            // fourth, so the frame advances every interval+2 draws and wraps to 0 after the last
            // frame.
            if (_frameRotationInterval != -1 && _timesDrawn > _frameRotationInterval)
            {
                if (++_curframe >= _framecount)
                    _curframe = 0;
                _timesDrawn = -1;
            }
        }
        private bool ShouldDraw()
        {
            // Guards the frame index before the frames list is indexed.
            if (_curframe >= _framecount)
                throw new Exception("Incorrect curframe - (" + (_curframe - 1).ToString() + 
                    "/" + _framecount.ToString() + ")");

            // Blank frames are skipped entirely, with no transform or texture change.
            if (frames[_curframe].Blank)
                return false;

            return true;
        }
        private unsafe void SetupDraw()
        {
            // Each costume starts from a fresh transform, so positions are absolute, not relative
            // to the previous draw.
            PhysiVals.loadIdentity();
            PhysiVals.MyTexture.CurrentTex = (uint)_texNum;

            // Places the sprite at its pixel position at a fixed depth, then rotates it about the
            // view axis, so the frame's vertices are relative to that point.
            OpenGLES.gl.Translatef(_x, _y, -50f);
            OpenGLES.gl.Rotatef(_rotation, 0, 0, 1);
			
            float[] lAmbient = new float[] { 1, 1, 1, 1 };
            // fixed pins the array so its address stays valid while Lightfv reads it.
            fixed (float* p = &lAmbient[0])
                OpenGLES.gl.Lightfv(OpenGLES.gl.LIGHT0, OpenGLES.gl.AMBIENT, p);

            OpenGLES.gl.BindTexture(OpenGLES.gl.TEXTURE_2D, PhysiVals.MyTexture.Name);
        }
        private unsafe void DrawDebugShapes()
        {
            // Needs both the global switch and this costume's own flag.
            if(PhysiVals.DEBUGDRAW)
            if (_drawDebug)
            {
                // Texturing, blending and lighting are turned off so the lines and points show in
                // plain color, and they are turned back on at the end.
                OpenGLES.gl.DisableClientState(OpenGLES.gl.TEXTURE_COORD_ARRAY);
                OpenGLES.gl.Disable(OpenGLES.gl.BLEND);
                OpenGLES.gl.Disable(OpenGLES.gl.TEXTURE_2D);
                OpenGLES.gl.Disable(OpenGLES.gl.LIGHTING);
                OpenGLES.gl.Disable(OpenGLES.gl.LIGHT0);
                if (_verts != null)
                    fixed (float* p = &_verts[0])
                    {
                        OpenGLES.gl.VertexPointer(2, OpenGLES.gl.FLOAT, 0, (IntPtr)p);
                        OpenGLES.gl.Color4f(0, 1, 0, 1);
                        OpenGLES.gl.PointSize(3);
                        // Green outline through the vertices, then black dots on each vertex; the
                        // vertex count is the float count divided by two.
                        OpenGLES.gl.DrawArrays(OpenGLES.gl.LINE_LOOP, 0, _verts.Length / 2);
                        OpenGLES.gl.Color4f(0, 0, 0, 1);
                        OpenGLES.gl.DrawArrays(OpenGLES.gl.POINTS, 0, _verts.Length / 2);
                    }
                // A single point at the local origin, drawn in red, marks the costume's position
                // after the translate and rotate.
                float[] tmp = new float[] { 
                    0,0
                };
                fixed (float* p = &tmp[0])
                {
                    OpenGLES.gl.VertexPointer(2, OpenGLES.gl.FLOAT, 0, (IntPtr)p);
                    OpenGLES.gl.Color4f(1, 0, 0, 1);
                    OpenGLES.gl.PointSize(5);
                    OpenGLES.gl.DrawArrays(OpenGLES.gl.POINTS, 0, 1);
                }

                OpenGLES.gl.EnableClientState(OpenGLES.gl.TEXTURE_COORD_ARRAY);
                OpenGLES.gl.Enable(OpenGLES.gl.BLEND);
                OpenGLES.gl.Enable(OpenGLES.gl.TEXTURE_2D);
                OpenGLES.gl.Enable(OpenGLES.gl.LIGHTING);
                OpenGLES.gl.Enable(OpenGLES.gl.LIGHT0);
            }
        }
        private void PostDraw()
        {
            // Clears the texture number that SetupDraw set.
            PhysiVals.MyTexture.CurrentTex = 0;
        }
        private unsafe void ActualDraw()
        {
            // Shape holds three floats per vertex and Tex holds two, so the vertex count is
            // Shape.Length/3; a frame without texture coordinates draws nothing.
            if (frames[Curframe].Tex != null)
            {
                fixed (float* p = &frames[Curframe].Tex[0], q = &frames[Curframe].Shape[0])
                {
                    OpenGLES.gl.TexCoordPointer(2, OpenGLES.gl.FLOAT, 0, (IntPtr)p);
                    OpenGLES.gl.VertexPointer(3, OpenGLES.gl.FLOAT, 0, (IntPtr)q);
                    OpenGLES.gl.DrawArrays(OpenGLES.gl.TRIANGLE_STRIP, 0, frames[Curframe].Shape.Length / 3);
                }
            }
        }
        /// <summary>
        /// Same drawing as above, but for caller-supplied arrays instead of the current frame.
        /// </summary>
        private unsafe void ActualDraw(float[] Tex, float[] Img)
        {
            if (Tex != null)
            {
                fixed (float* p = &Tex[0], q = &Img[0])
                {
                    OpenGLES.gl.TexCoordPointer(2, OpenGLES.gl.FLOAT, 0, (IntPtr)p);
                    OpenGLES.gl.VertexPointer(3, OpenGLES.gl.FLOAT, 0, (IntPtr)q);
                    OpenGLES.gl.DrawArrays(OpenGLES.gl.TRIANGLE_STRIP, 0, Img.Length / 3);
                }
            }
        }
        private unsafe void FadeActualDraw(float fadeRatio)
        {
            OpenGLES.gl.Disable(OpenGLES.gl.TEXTURE_2D);
            OpenGLES.gl.Disable(OpenGLES.gl.LIGHTING);

            // A 480 by 640 rectangle read as two floats per vertex, drawn white with alpha
            // fadeRatio while texturing and lighting are off, so only the color and its alpha
            // show.
            float[] Img = Actor.getImageShapeArray(0, 0, 480, 640, false);
            fixed (float* p = &Img[0])
            {
                OpenGLES.gl.VertexPointer(2, OpenGLES.gl.FLOAT, 0, (IntPtr)p);
                OpenGLES.gl.Color4f(1, 1, 1, fadeRatio);
                OpenGLES.gl.DrawArrays(OpenGLES.gl.TRIANGLE_STRIP, 0, Img.Length / 2);
            }
            OpenGLES.gl.Enable(OpenGLES.gl.LIGHTING);
            OpenGLES.gl.Enable(OpenGLES.gl.TEXTURE_2D);

        }

        public void Draw()
        {
            PreDraw();

            //here so that the rotation counter gets incremented and
            //all will be synchronized when the game starts
            if (!ShouldDraw())
                return;

            SetupDraw();
            ActualDraw();
            DrawDebugShapes();
            PostDraw();
        }

        /// <summary>
        /// Unlike Draw, this does not advance frames or check for blank frames.
        /// </summary>
        public void DrawFade(float fadeRatio)
        {

            SetupDraw();
            FadeActualDraw(fadeRatio);
            PostDraw();
        }
        /// <summary>
        /// Begins a run of DrawChar calls. Nothing resets the transform until the next SetupDraw,
        /// so each MoveChar and Scale adds to the previous ones; pair it with EndDrawChar.
        /// </summary>
        public void StartDrawChar()
        {
            SetupDraw();
            TextOffset();
        }

        private void TextOffset()
        {
            if (_textOffset != FarseerGames.FarseerPhysics.Mathematics.Vector2.Zero)
            {
                OpenGLES.gl.Translatef(_textOffset.X, _textOffset.Y, 0);
            }
        }
        public void Scale(float ScaleX, float ScaleY)
        {
            // A z scale of 0 flattens depth, and the scale stays in effect for later characters.
            OpenGLES.gl.Scalef(ScaleX, ScaleY, 0);
        }
        public void MoveChar(float tX, float tY)
        {
            OpenGLES.gl.Translatef(tX, tY, 0);
        }

        /// <summary>
        /// Scales before moving, so the offset is scaled too, e.g. scale 0.5 with xOffset 20 moves
        /// 10 pixels in the unscaled frame.
        /// </summary>
        public void DrawChar (float xOffset, float yOffset, float scale)
        {
            OpenGLES.gl.Scalef(scale, scale, 0);
            DrawChar(xOffset, yOffset);
        }
        public void DrawChar(float xOffset,float yOffset)
        {
            MoveChar(xOffset, yOffset);
            ActualDraw();
        }
        /// <summary>
        /// Draws the given arrays instead of the current frame, after a relative move.
        /// </summary>
        public void DrawChar(float translateX,float translateY,  float[] Tex, float[] Img)
        {
            OpenGLES.gl.Translatef(translateX, translateY, 0);
            ActualDraw(Tex, Img);
        }
        public void EndDrawChar()
        {
            PostDraw();
        }
    }
}
