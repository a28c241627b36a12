using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using OpenGLES;

namespace ShootinGallery
{
    /// <summary>
    /// A set of GL textures, one per PNG stream given to LoadStream, of which one is current at a
    /// time. CurrentTex picks it; Name, Width and Height are those of the current one. Each image
    /// is uploaded as RGBA with its top row first, so texture coordinate (0, 0) is its top-left.
    /// </summary>
    public class MultiTexture
    {
        private uint[] _names;
        private int[] _widths;
        private int[] _heights;
        private uint _current;

        public static MultiTexture LoadStream(Stream[] streams)
        {
            MultiTexture t = new MultiTexture();
            t._names = new uint[streams.Length];
            t._widths = new int[streams.Length];
            t._heights = new int[streams.Length];
            gl.GenTextures(streams.Length, t._names);
            for (int i = 0; i < streams.Length; i++)
            {
                using (Bitmap bmp = new Bitmap(streams[i]))
                {
                    int w = bmp.Width, h = bmp.Height;
                    BitmapData data = bmp.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] src = new byte[data.Stride * h];
                    Marshal.Copy(data.Scan0, src, 0, src.Length);
                    bmp.UnlockBits(data);

                    // LockBits gives B, G, R, A per pixel; GL wants R, G, B, A.
                    byte[] rgba = new byte[w * h * 4];
                    for (int y = 0; y < h; y++)
                        for (int x = 0; x < w; x++)
                        {
                            int s = y * data.Stride + x * 4, d = (y * w + x) * 4;
                            rgba[d] = src[s + 2];
                            rgba[d + 1] = src[s + 1];
                            rgba[d + 2] = src[s];
                            rgba[d + 3] = src[s + 3];
                        }

                    gl.BindTexture(gl.TEXTURE_2D, t._names[i]);
                    gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MIN_FILTER, gl.LINEAR);
                    gl.TexParameteri(gl.TEXTURE_2D, gl.TEXTURE_MAG_FILTER, gl.LINEAR);
                    gl.TexImage2D(gl.TEXTURE_2D, 0, (int)gl.RGBA, w, h, 0, gl.RGBA, gl.UNSIGNED_BYTE, rgba);
                    t._widths[i] = w;
                    t._heights[i] = h;
                }
            }
            return t;
        }

        public uint CurrentTex
        {
            get { return _current; }
            set { _current = value; }
        }

        public uint Name { get { return _names[_current]; } }
        public int Width { get { return _widths[_current]; } }
        public int Height { get { return _heights[_current]; } }
    }
}
