using FarseerGames.FarseerPhysics.Mathematics;

namespace ShootinGallery
{
    /// <summary>
    /// A BackgroundActor that scrolls without end. Form1 updates it first in every frame, so it
    /// is drawn before, and at the same depth as, everything else, and the LEQUAL depth test lets
    /// all later draws cover it.
    /// </summary>
    class MovingBackground
    {
        /// <summary>
        /// Design pixels per frame.
        /// </summary>
        const float SPEED = 2f;

        BackgroundActor _bg = new BackgroundActor();
        bool _vertical;
        bool _forward;
        /// <summary>
        /// The body's position along the axis, from 0 up to one screen (640 high or 480 wide). The
        /// two halves of the background image are alike, so wrapping back by one screen shows the
        /// same picture.
        /// </summary>
        float _offset;

        /// <summary>
        /// vertical scrolls up and down over two stacked screen images, otherwise left and right
        /// over one image two screens wide. forward moves toward larger coordinates (down or
        /// right), otherwise toward smaller.
        /// </summary>
        public MovingBackground(bool vertical, bool forward)
        {
            _vertical = vertical;
            _forward = forward;
            _bg.setBackgroundActor(vertical, 8, 8);
        }

        public void Update()
        {
            float screen = _vertical ? 640 : 480;
            _offset += _forward ? SPEED : -SPEED;
            if (_offset >= screen)
                _offset -= screen;
            if (_offset < 0)
                _offset += screen;

            _bg.Body.Position = PhysiVals.toMeters(_vertical ? new Vector2(240, _offset) : new Vector2(_offset, 320));

            if (Settings.BGEnabled)
                _bg.updateNow();
        }
    }
}
