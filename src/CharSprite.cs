using System;

namespace ShootinGallery
{
    /// <summary>
    /// One glyph of the font texture (texture 1, font.png). PhysiVals.chars holds one per
    /// character from ASCII 32 (space) to 126, in order. x is the glyph's left edge and y its
    /// bottom edge in the texture, in pixels counted from the texture's top-left; width x height
    /// is its box. yOffset is how far the bottom sits below the baseline, so the baseline is at
    /// texture row y - yOffset: ',' (10x14, yOffset 7) hangs 7 pixels below it and '"' (yOffset
    /// -26) sits 26 above it.
    /// </summary>
    class CharSprite
    {
        #region Members

        /// <summary>
        /// font.png is 512x512.
        /// </summary>
        private const float TEXTURESIZE = 512f;

        private int _width;
        private int _height;
        private int _yOffset;

        /// <summary>
        /// Texture coordinates in the corner order of Actor.getTexArray: top-left, top-right,
        /// bottom-left, bottom-right.
        /// </summary>
        private float[] _tex;
        /// <summary>
        /// The glyph's quad in font pixels, with x,y,z per corner in the same order as _tex. The
        /// pen sits on the baseline at the glyph's left edge: x runs 0..width and y (downward)
        /// from yOffset - height to yOffset.
        /// </summary>
        private float[] _img;

        #endregion

        #region Constructor

        public CharSprite(int width, int height, int yOffset, float x, float y)
        {
            _width = width;
            _height = height;
            _yOffset = yOffset;

            Form1.GlyphTexCoords coords = new Form1.GlyphTexCoords(
                x / TEXTURESIZE, (y - height) / TEXTURESIZE, (x + width) / TEXTURESIZE, y / TEXTURESIZE);
            _tex = new float[8]{
                coords.TopLeft.X, coords.TopLeft.Y,
                coords.TopRight.X, coords.TopRight.Y,
                coords.BottomLeft.X, coords.BottomLeft.Y,
                coords.BottomRight.X, coords.BottomRight.Y
            };

            float top = yOffset - height;
            _img = new float[12]{
                0,     top,     0,
                width, top,     0,
                0,     yOffset, 0,
                width, yOffset, 0
            };
        }

        #endregion

        #region Properties

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public int YOffset
        {
            get { return _yOffset; }
        }

        public float[] Tex
        {
            get { return _tex; }
        }

        public float[] Img
        {
            get { return _img; }
        }

        #endregion
    }
}
