using System;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;

namespace ShootinGallery
{
    /// <summary>
    /// A line (or lines, split at '\n') of text in the font texture. Like an ArtActor it has a
    /// static body in no simulator, which only carries position and rotation. The position is in
    /// the middle of the text by default; HJustified Left or Right puts it at the text's left or
    /// right edge, and VJustified Bottom at its bottom.
    /// </summary>
    class TextActor : Actor
    {
        #region Enums

        public enum HJustified { Left, Center, Right }
        public enum VJustified { Center, Bottom }

        #endregion

        #region Members

        /// <summary>
        /// Font pixels left between two glyphs, whose boxes are cut tight around them. Kept small
        /// so that the longest menu labels ("Get 1800 on 30sec Game" at scale 0.5, from x 112)
        /// still end inside their 384-pixel bar.
        /// </summary>
        private const int SPACING = 1;

        /// <summary>
        /// Font metrics in font pixels, taken from PhysiVals.chars on first use: the highest glyph
        /// top above the baseline and the lowest glyph bottom below it. Every line is ascent +
        /// descent tall, whatever its characters, so texts at the same point share a baseline.
        /// </summary>
        private static float _ascent = -1;
        private static float _descent;

        string _text;
        float _scale;
        HJustified _hJustified;
        VJustified _vJustified;

        /// <summary>
        /// Width and height of the text in pixels at its scale.
        /// </summary>
        Vector2 _textSize;
        /// <summary>
        /// Width of each line in font pixels, unscaled.
        /// </summary>
        float[] _lineWidths;
        /// <summary>
        /// Width of the widest line in font pixels, unscaled.
        /// </summary>
        float _widest;

        /// <summary>
        /// StartMove's state. -1 frames means the text is not moving.
        /// </summary>
        int _moveFrames = -1;
        int _moveFrame;
        int _moveStartY;
        int _moveDY;

        #endregion

        #region Constructor

        public TextActor(Vector2 position, string text, float scale)
            : this(position, text, scale, HJustified.Center, VJustified.Center)
        {
        }

        public TextActor(Vector2 position, string text, float scale, HJustified hJustified)
            : this(position, text, scale, hJustified, VJustified.Center)
        {
        }

        /// <summary>
        /// position is in pixels.
        /// </summary>
        public TextActor(Vector2 position, string text, float scale, HJustified hJustified, VJustified vJustified)
        {
            _scale = scale;
            _hJustified = hJustified;
            _vJustified = vJustified;

            // Set up like ArtActor.setArtActor: static, sharing PhysiVals.defaultGeom, so
            // RemoveFromGame disposes only the body.
            Body body = BodyFactory.Instance.CreateBody(1, 1);
            body.IsStatic = true;
            body.Position = PhysiVals.toMeters(position);
            body.Tag = this;
            Costume costume = new Costume();
            costume.TexNum = 1;
            FarseerGames.FarseerPhysics.Collisions.Geom geom = PhysiVals.defaultGeom;

            setActor(body, costume, geom);
            SetText(text);
        }

        #endregion

        #region Public Methods

        public Vector2 TextSize
        {
            get { return _textSize; }
        }

        /// <summary>
        /// Lays the text out again. The size changes with it, and the position stays at the same
        /// edge or centre.
        /// </summary>
        public void SetText(string text)
        {
            _text = text == null ? "" : text;
            getFontMetrics();

            string[] lines = _text.Split('\n');
            _lineWidths = new float[lines.Length];
            float widest = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                float w = 0;
                foreach (char c in lines[i])
                {
                    w += getGlyph(c).Width + SPACING;
                }
                // No spacing after the last glyph.
                if (w > 0)
                {
                    w -= SPACING;
                }
                _lineWidths[i] = w;
                widest = Math.Max(widest, w);
            }
            _widest = widest;
            _textSize = new Vector2(widest * _scale, lines.Length * (_ascent + _descent) * _scale);

            // The offset from the position to the text's top-left corner, in pixels. Costume
            // applies it after turning to the body's rotation, so the text turns about its
            // position.
            float offX = _hJustified == HJustified.Left ? 0 :
                         _hJustified == HJustified.Right ? -_textSize.X : -_textSize.X / 2;
            float offY = _vJustified == VJustified.Bottom ? -_textSize.Y : -_textSize.Y / 2;
            _costume._textOffset = new Vector2(offX, offY);
        }

        /// <summary>
        /// In meters, like the body.
        /// </summary>
        public void SetTextPosition(Vector2 position)
        {
            Body.Position = position;
        }

        /// <summary>
        /// In radians, like the body.
        /// </summary>
        public void SetTextRotation(float rotation)
        {
            Body.Rotation = rotation;
        }

        /// <summary>
        /// Moves the text dy pixels (negative is up) over the next frames updates, easing out,
        /// then makes it inactive so that its owner removes it. For example (-20, 10) rises 20
        /// pixels and is drawn for 10 frames.
        /// </summary>
        public void StartMove(int dy, int frames)
        {
            _moveStartY = (int)PhysiVals.toPixels(Body.Position.Y);
            _moveDY = dy;
            _moveFrames = frames;
            _moveFrame = 0;
        }

        /// <summary>
        /// Called by Actor.updateNow in place of Draw. All glyphs share one matrix: the costume's
        /// position, rotation and text offset, then the scale, so everything after is in font
        /// pixels from the text's top-left corner. Each DrawChar translates from where the last one
        /// left off.
        /// </summary>
        public void drawChars()
        {
            _costume.StartDrawChar();
            _costume.Scale(_scale, _scale);

            int line = 0;
            float x = lineStart(0);
            float baseline = _ascent;
            // Where the matrix has been moved to so far.
            float penX = 0;
            float penY = 0;
            foreach (char c in _text)
            {
                if (c == '\n')
                {
                    line++;
                    x = lineStart(line);
                    baseline += _ascent + _descent;
                    continue;
                }
                CharSprite glyph = getGlyph(c);
                // A space (or anything drawn as one) only moves the pen.
                if (glyph != PhysiVals.chars[0])
                {
                    _costume.DrawChar(x - penX, baseline - penY, glyph.Tex, glyph.Img);
                    penX = x;
                    penY = baseline;
                }
                x += glyph.Width + SPACING;
            }

            _costume.EndDrawChar();
        }

        #endregion

        #region Overrides

        protected override void childSpecificUpdating()
        {
            base.childSpecificUpdating();

            if (_moveFrames >= 0)
            {
                _moveFrame++;
                int y;
                if (_moveFrame >= _moveFrames)
                {
                    y = _moveStartY + _moveDY;
                    _moveFrames = -1;
                    Active = false;
                }
                else
                {
                    y = Tween.tween(0, _moveFrames, _moveStartY, _moveStartY + _moveDY,
                        Tween.TWEENTYPE.easeoutquad, _moveFrame);
                }
                Body.Position = new Vector2(Body.Position.X, PhysiVals.toMeters(y));
                // The look was copied from the body before this, so it is moved too, to draw
                // this frame where the body now is.
                _costume.Y = y;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Left end of a line in font pixels from the text's left edge, so that each line keeps
        /// the text's justification.
        /// </summary>
        private float lineStart(int line)
        {
            float room = _widest - _lineWidths[line];
            if (_hJustified == HJustified.Left)
                return 0;
            if (_hJustified == HJustified.Right)
                return room;
            return room / 2;
        }

        /// <summary>
        /// Characters outside 32..126 are drawn as a space.
        /// </summary>
        private static CharSprite getGlyph(char c)
        {
            if (c < 32 || c - 32 >= PhysiVals.chars.Length)
            {
                return PhysiVals.chars[0];
            }
            return PhysiVals.chars[c - 32];
        }

        private static void getFontMetrics()
        {
            if (_ascent >= 0)
                return;
            float ascent = 0;
            float descent = 0;
            foreach (CharSprite glyph in PhysiVals.chars)
            {
                ascent = Math.Max(ascent, glyph.Height - glyph.YOffset);
                descent = Math.Max(descent, glyph.YOffset);
            }
            _descent = descent;
            _ascent = ascent;
        }

        #endregion
    }
}
