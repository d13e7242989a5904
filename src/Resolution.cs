/*
 * Maps a fixed virtual resolution onto the real back buffer. The resolution setters choose a size,
 * and ApplyResolutionSettings pushes it to the GraphicsDeviceManager and reads it back. BeginDraw
 * centres a viewport with the virtual aspect ratio, and TransformationMatrix scales virtual units
 * to that viewport. SetVirtualResolution must run before Init or any resolution change, because
 * widths come from VirtualAspectRatio, which divides by the virtual height.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer
{
    internal static class Resolution
    {
        public static int VirtualWidth
        { get { return _vWidth; } }

        public static int VirtualHeight
        { get { return _vHeight; } }

        public static bool IsFullScreen
        { get { return _fullScreen; } }

        public static int Width
        { get { return _width; } }

        public static int Height
        { get { return _height; } }

        public static float VirtualAspectRatio
        { get { return (float)_vWidth / _vHeight; } }

        /// <summary>
        /// Rebuilt lazily from the current viewport height, so read it after BeginDraw has set the
        /// viewport for the frame.
        /// </summary>
        public static Matrix TransformationMatrix
        {
            get
            {
                if (_dirtyMatrix)
                    RecreateScaleMatrix();

                return _scaleMatrix;
            }
        }

        /// <summary>
        /// Starts true so that the first read of TransformationMatrix builds the matrix.
        /// </summary>
        private static bool _dirtyMatrix = true;
        private static bool _fullScreen = false;

        private static GraphicsDeviceManager _device;
        private static Matrix _scaleMatrix;
        private static int _vWidth;
        private static int _vHeight;
        private static int _width;
        private static int _height;


        public static void Init(ref GraphicsDeviceManager device)
        {
            _width = device.PreferredBackBufferWidth;
            _height = device.PreferredBackBufferHeight;
            _device = device;

            _dirtyMatrix = true;
            ApplyResolutionSettings();
        }

        /// <summary>
        /// Width follows from the virtual aspect ratio: a height of 720 with a 1280 by 720 virtual
        /// size gives a width of 1280.
        /// </summary>
        public static void SetResolution(int height, bool fullScreen)
        {
            _width = (int)(height * VirtualAspectRatio);
            _height = height;
            _fullScreen = fullScreen;

            ApplyResolutionSettings();
        }
        public static void SetResolution(int width, int height, bool fullScreen)
        {
            _width = width;
            _height = height;
            _fullScreen = fullScreen;

            ApplyResolutionSettings();
        }

        public static void SetResolutionFullScreen()
        {
            _width = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width;
            _height = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            _fullScreen = true;
            ApplyResolutionSettings();
        }

        /// <summary>
        /// Foolproof in regards then if the height is bigger than the monitor.
        /// </summary>
        public static void SetNextResolution(bool fullScreen = false)
        {
            // Picks the smallest supported height above the current one, never above the display
            // height because max starts there. If none exists, it wraps to the smallest height
            // found. With modes 480, 720 and 1080 on a 1080 display, 720 becomes 1080 and 1080
            // wraps to 480.
            _fullScreen = fullScreen;
            int max = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            int min = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;
            bool isNewMax = false;

            foreach (var dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                if (dm.Height > _height)
                    if (dm.Height <= max)
                    {
                        max = dm.Height;
                        isNewMax = true;
                    }

                if (dm.Height < min)
                    min = dm.Height;
            }

            if (!isNewMax)
                max = min;

            _height = max;
            _width = (int)(_height * VirtualAspectRatio);

            ApplyResolutionSettings();
        }

        /// <summary>
        /// Foolproof in regards then if the height is smaller than the monitor.
        /// </summary>
        public static void SetPrevResolution(bool fullScreen = false)
        {
            // Picks the largest supported height below the current one, but not under 480, and
            // jumps to the display height when none qualifies. With modes 480, 720 and 1080, 720
            // becomes 480 and 480 jumps to the display height.
            _fullScreen = fullScreen;
            int max = 480;
            bool isNewMax = false;

            foreach (var dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
            {
                if (dm.Height < _height)
                    if (dm.Height >= max)
                    {
                        max = dm.Height;
                        isNewMax = true;
                    }
            }

            if (!isNewMax)
                max = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height;

            _height = max;
            _width = (int)(_height * VirtualAspectRatio);

            ApplyResolutionSettings();
        }

        public static void SetVirtualResolution(int width, int height)
        {
            _vWidth = width;
            _vHeight = height;
            _dirtyMatrix = true;
        }

        private static void ApplyResolutionSettings()
        {
            // A windowed size of zero or larger than the display is not applied, and the device
            // keeps its previous size.
            if (_fullScreen == false)
            {
                if ((_width > 0) && (_width <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width)
                    && (_height > 0) && (_height <= GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height))
                {
                    _device.PreferredBackBufferWidth = _width;
                    _device.PreferredBackBufferHeight = _height;
                    _device.IsFullScreen = _fullScreen;
                    _device.ApplyChanges();
                }
            }
            else
            {
                // The requested size is applied once for each supported mode at least as tall as
                // it, so if no mode is that tall the device is left unchanged.
                foreach (DisplayMode dm in GraphicsAdapter.DefaultAdapter.SupportedDisplayModes)
                {
                    if (dm.Height >= _height)
                    {
                        _device.PreferredBackBufferWidth = _width;
                        _device.PreferredBackBufferHeight = _height;
                        _device.IsFullScreen = _fullScreen;
                        _device.ApplyChanges();
                    }
                }
            }

            _dirtyMatrix = true;

            // Reading back keeps the fields matched to what the device actually holds. In windowed
            // mode the width is then recomputed from the height and applied again, so a height of
            // 720 with a 4:3 ratio gives a width of 960.
            _height = _device.PreferredBackBufferHeight;

            if (_fullScreen)
                _width = _device.PreferredBackBufferWidth;
            else
            {
                _device.PreferredBackBufferWidth = _width = (int)(_height * VirtualAspectRatio);
                _device.ApplyChanges();
            }
        }

        public static void BeginDraw()
        {
            // Start by reseting viewport to (0,0,1,1)
            FullViewport();
            // Clear to Black
            _device.GraphicsDevice.Clear(Color.Black);
            // Calculate Proper Viewport according to Aspect Ratio
            ResetViewport();
            // and clear that
            // This way we are guaranteed to have entire back buffer filled with the colour
            _device.GraphicsDevice.Clear(Color.Black);
        }

        /// <summary>
        /// Covers the whole back buffer, so the first clear in BeginDraw also reaches the bars
        /// outside the later viewport.
        /// </summary>
        private static void FullViewport()
        {
            Viewport vp = new Viewport();
            vp.X = vp.Y = 0;
            vp.Width = _width;
            vp.Height = _height;
            _device.GraphicsDevice.Viewport = vp;
        }

        private static void RecreateScaleMatrix()
        {

            // Uniform scale from the viewport height: a 1080-pixel viewport and a 720 virtual
            // height give 1.5.
            float scale = (float)(_device.GraphicsDevice.Viewport.Height) / _vHeight;

            _dirtyMatrix = false;
            _scaleMatrix = Matrix.CreateScale(scale, scale, 1.0f);
        }

        private static void ResetViewport()
        {
            float targetAspectRatio = VirtualAspectRatio;

            // figure out the largest area that fits in this resolution at the desired aspect ratio
            int width = _device.PreferredBackBufferWidth;
            // Tries the full width first, rounding to nearest by adding .5 before the cast. At
            // 1920 by 1200 with 16:9 the height is 1080, so Y = 600 - 540 = 60. At 1920 by 1080
            // with 4:3 the height is 1440, which is too tall, so the pillarbox branch gives 1440
            // by 1080 at X 240.
            int height = (int)(width / targetAspectRatio + .5f);
            bool changed = false;

            if (height > _device.PreferredBackBufferHeight)
            {
                height = _device.PreferredBackBufferHeight;
                // PillarBox
                width = (int)(height * targetAspectRatio + .5f);
                changed = true;
            }

            // set up the new viewport centered in the backbuffer
            Viewport viewport = new Viewport();

            viewport.X = (_device.PreferredBackBufferWidth / 2) - (width / 2);
            viewport.Y = (_device.PreferredBackBufferHeight / 2) - (height / 2);
            viewport.Width = width;
            viewport.Height = height;
            viewport.MinDepth = 0;
            viewport.MaxDepth = 1;

            // Only the pillarbox branch sets _dirtyMatrix here; the letterbox case keeps whatever
            // flag was already set.
            if (changed)
            {
                _dirtyMatrix = true;
            }

            _device.GraphicsDevice.Viewport = viewport;
        }
    }
}
