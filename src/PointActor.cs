/*
 * Draws a single coloured GL point that can expire after a number of updates. When fading, it
 * tweens its alpha from 1 to 0 and its size from the start size down to 1 over that lifetime. The
 * update step counts frames and writes alpha and size. Draw switches off lighting and texturing,
 * feeds the point and colour as client arrays, draws, and then switches that state back on for
 * textured actors.
 */
using System;
using FarseerGames.FarseerPhysics.Mathematics;
using OpenGLES;
using FarseerGames.FarseerPhysics.Factories;

namespace ShootinGallery
{
    class PointActor : Actor
    {
        #region Members

        float[] _point;
        float[] _color;
        float _pointSize = 5;
        float _curPointSize;

        /// <summary>
        /// -1 means the point never expires; likewise _frameDest -1 means no fade.
        /// </summary>
        int _liveFrames = -1;
        int _curFrame;
        int _frameDest = -1;

        #endregion

        #region Constructor

        public PointActor()
        {
        }

        public PointActor(Vector2 point, int liveFrames, float pointSize, float[] color, bool fade)
        {
            _point = new float[] { point.X, point.Y };
            _liveFrames = liveFrames;
            _pointSize = pointSize;
            _curPointSize = pointSize;
            // The colour array is kept by reference and needs at least four floats. Fading writes
            // alpha into element 3, so the caller's array changes too.
            _color = color;

            if (fade)
            {
                _frameDest = liveFrames;
            }
        }

        /// <summary>
        /// Unlike the five-argument constructor, this leaves _frameDest as it was, so it does not
        /// switch fading on.
        /// </summary>
        public void SetPointActor(Vector2 point, int liveFrames, float pointSize, float[] color)
        {
            _point = new float[] { point.X, point.Y };
            _liveFrames = liveFrames;
            _pointSize = pointSize;
            _curPointSize = pointSize;
            _color = color;
        }

        #endregion

        #region Overrides

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();

            if (_liveFrames > 0)
            {
                _liveFrames--;
            }

            if (_liveFrames == 0)
            {
                Active = false;
            }

            if (_frameDest != -1)
            {
                // Alpha tweens from 1000 to 0 in thousandths. With frameDest 20 at frame 10 the
                // tween gives 1000 - 1000·2^-5 = 968.75, truncated to 968, so alpha is 0.968.
                // Frame 0 gives exactly 1.0.
                _color[3] = Tween.tween(0, _frameDest, 1000, 0, Tween.TWEENTYPE.easeinexpo, _curFrame) / 1000.0f;
                // Size runs from _pointSize, truncated to int, down to 1 on the same curve.
                _curPointSize = Tween.tween(0, _frameDest, (int)_pointSize, 1, Tween.TWEENTYPE.easeinexpo, _curFrame);
                _curFrame++;
            }
        }

        protected override void Draw()
        {
            // Lighting and texturing are turned off so the point's colour comes only from the
            // colour array. The end of this method turns them back on for the other actors.
            OpenGLES.gl.Disable(gl.GL_LIGHTING);
            OpenGLES.gl.Disable(gl.GL_LIGHT0);
            OpenGLES.gl.DisableClientState(gl.GL_TEXTURE_COORD_ARRAY);
            OpenGLES.gl.Disable(gl.GL_TEXTURE_2D);
            OpenGLES.gl.EnableClientState(gl.GL_COLOR_ARRAY);

            PhysiVals.loadIdentity();
            // At the costumes' depth, inside the default view's near and far planes.
            OpenGLES.gl.Translatef(0, 0, -50f);

            OpenGLES.gl.PointSize(_curPointSize);

            unsafe
            {
                // Both arrays are pinned only for the draw call. DrawArrays reads them before the
                // fixed blocks end, so the pointers are never held afterwards.
                fixed (float* v = &_point[0])
                {
                    fixed (float* c = &_color[0])
                    {
                        OpenGLES.gl.VertexPointer(2, gl.GL_FLOAT, 0, (IntPtr)v);
                        OpenGLES.gl.ColorPointer(4, gl.GL_FLOAT, 0, (IntPtr)c);
                        // Two floats per vertex, so a two-element point array draws exactly one
                        // point.
                        OpenGLES.gl.DrawArrays(gl.GL_POINTS, 0, _point.Length/2);
                    }
                }
            }

            OpenGLES.gl.DisableClientState(gl.GL_COLOR_ARRAY);
            OpenGLES.gl.Enable(gl.GL_LIGHTING);
            OpenGLES.gl.Enable(gl.GL_LIGHT0);
            OpenGLES.gl.EnableClientState(gl.GL_TEXTURE_COORD_ARRAY);
            OpenGLES.gl.Enable(gl.GL_TEXTURE_2D);
            OpenGLES.gl.ActiveTexture(gl.GL_TEXTURE0);
            OpenGLES.gl.ClientActiveTexture(gl.GL_TEXTURE0);
        }

        #endregion
    }
}
