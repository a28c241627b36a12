/*
 * Builds a menu row from a shared bar background, an icon costume, a text label and gloss
 * overlays, plus an action that runs when the row is clicked. The static costumes are shared by
 * every Item, so Draw moves them to this row's Y before each draw. Page calls SetPosition when the
 * item is added, which fixes the icon's place. Draw then derives the bar, gloss and label
 * positions from the icon.
 */
using System;

namespace ShootinGallery
{
    class Item
    {
        /// <summary>
        /// Layout sizes in pixels: HEIGHT 64, WIDTH 384, GLOSSHEIGHT 40, GLOSSWIDTH 312.
        /// </summary>
        public static float HEIGHTSCALE = 2f;
        public static float WIDTHSCALE = 1.5f;
        public static int HEIGHT = (int)(32*HEIGHTSCALE);
        public static int WIDTH = (int)(256*WIDTHSCALE);
        public static int GLOSSHEIGHT = (int)(20*HEIGHTSCALE);
        public static int GLOSSWIDTH = (int)(208*WIDTHSCALE);

        public static int ICONSIZE = 48;

        /// <summary>
        /// The three bar variants share one shape and differ only in texture region: plain,
        /// selected and grayed.
        /// </summary>
        private static Costume itemBar = new Costume(
            new Frame(Actor.getImageShapeArray(0, 0, WIDTH, HEIGHT), Actor.getTexArray(0, 20, 16, 2)));
        private static Costume itemBarSelected = new Costume(
            new Frame(Actor.getImageShapeArray(0, 0, WIDTH, HEIGHT), Actor.getTexArray(16, 20, 16, 2)));
        private static Costume itemBarGray = new Costume(
            new Frame(Actor.getImageShapeArray(0, 0, WIDTH, HEIGHT), Actor.getTexArray(16, 22, 16, 2)));
        private static Costume itemBarGloss = new Costume(
            new Frame(Actor.getImageShapeArray(0, 0, GLOSSWIDTH, GLOSSHEIGHT), Actor.getTexArray(4, 10, 1, 1)));
        private static Costume iconGloss = new Costume(
            new Frame(Actor.getImageShapeArray(0, 0, ICONSIZE * .9f, ICONSIZE * 1.1f), Actor.getTexArray(4, 10, 1, 1)));




        /// <summary>
        /// Each value maps to its own texture region in the constructor's switch.
        /// </summary>
        public enum Icons { Cloud, Explosion, Play, Options, Back, Exit,Monitor,Joystick,Music,Sound,Exclamation, Lock }
        private string _text;
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        Costume _img;
		
		private float[] getSquareShapeArray(float size)
		{
			return ShootinGallery.Actor.getImageShapeArray(0,0,size,size);
		}

        public delegate void actionDelegate(Item i);
        actionDelegate _action;
        /// <summary>
        /// A public slot the item does not interpret; an action delegate can read it through the
        /// Item it receives.
        /// </summary>
        public int custom;

        private bool _grayedOut;

        /// <summary>
        /// The three-argument constructor runs first, so an explicit grayedOut overrides the Lock
        /// icon's default, e.g. Lock with false ends up not grayed.
        /// </summary>
        public Item(string text, Icons icon, actionDelegate action, bool grayedOut)
            : this(text, icon, action)
        {
            _grayedOut = grayedOut;
        }
        public Item(string text, Icons icon, actionDelegate action)
        {
            _text = text;
            _action = action;

            // Every icon is a 48-pixel square; only the texture region differs.
            switch (icon)
            {
                case Icons.Cloud:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(4, 16, 2, 2)));
                    break;
                case Icons.Explosion:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(6, 16, 2, 2)));
                    break;
                case Icons.Play:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(8, 16, 2, 2)));
                    break;
                case Icons.Options:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(10, 16, 2, 2)));
                    break;
                case Icons.Back:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(12, 16, 2, 2)));
                    break;
                case Icons.Exit:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(14, 16, 2, 2)));
                    break;
                case Icons.Monitor:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(4, 18, 2, 2)));
                    break;
                case Icons.Joystick:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(6, 18, 2, 2)));
                    break;
                case Icons.Music:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(8, 18, 2, 2)));
                    break;
                case Icons.Sound:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(10, 18, 2, 2)));
                    break;
                case Icons.Exclamation:
                    _img = new Costume(
                        new Frame(getSquareShapeArray(ICONSIZE), Actor.getTexArray(12, 18, 2, 2)));
                    break;
                case Icons.Lock:
                    _img = new Costume(new Frame(
                        getSquareShapeArray(ICONSIZE), Actor.getTexArray(14, 18, 2, 2)));
                    // Lock rows draw the gray bar unless they are selected.
                    _grayedOut = true;
                    break;
                default:
                    // Only reached for a value outside the enum, e.g. a cast integer.
                    throw new Exception("Icon not found!");
            }
        }

        /// <summary>
        /// Lets a caller supply any costume as the icon; the row starts not grayed.
        /// </summary>
        public Item(string text, Costume img, actionDelegate action)
        {
            _text = text;
            _img = img;
            _action = action;
        }

        public void SetPosition(FarseerGames.FarseerPhysics.Mathematics.Vector2 pos)
        {
            // pos.X is ignored: the icon sits at 240 - 192 + 24 = 72, near the left end of a bar
            // centered at x 240.
            _img.X = 240f-(WIDTH/2)+ICONSIZE/2;
            _img.Y = pos.Y;
            _img.Rotation = 0;
        }
        public void Click()
        {
            Sounds.Pop();
            // The item passes itself, so one delegate can serve several items.
            _action(this);
        }

        public void Draw()
        {
            Draw(false);
        }
        public void Draw(bool selected)
        {
            // The shared costumes are repositioned on every call because other items move them
            // too.
            itemBar.X = 240f;
            itemBar.Y = _img.Y;

            itemBarSelected.X=itemBar.X;
            itemBarSelected.Y=itemBar.Y;

            itemBarGray.X=itemBar.X;
            itemBarGray.Y=itemBar.Y;

            // The gloss is shifted right by 27 pixels (18 times WIDTHSCALE).
            itemBarGloss.X=itemBar.X+(int)(18*WIDTHSCALE);
            itemBarGloss.Y=itemBar.Y;

            iconGloss.X=_img.X;
            iconGloss.Y=_img.Y;

            // Selected wins over grayed, and only one of the three bars is drawn.
            if (selected)
                itemBarSelected.Draw();
            else
                if (_grayedOut)
                    itemBarGray.Draw();
                else
                    itemBar.Draw();
            // Draw order sets the layering: bar, icon, icon gloss, label, then bar gloss on top.
            _img.Draw();
            iconGloss.Draw();
            // The label starts at x 112 (48 + 64), left-justified, at the icon's height; a new
            // TextActor is built on every call.
            TextActor txt = new TextActor(new FarseerGames.FarseerPhysics.Mathematics.Vector2(
                240f-(WIDTH/2) + 64, _img.Y), _text, 0.5f, TextActor.HJustified.Left);

            txt.updateNow();
            itemBarGloss.Draw();
        }
        public void Close()
        {
        }
    }
}
