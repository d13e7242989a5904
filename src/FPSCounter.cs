/*
 * Measures frames per second: Draw counts a frame, and once more than a second of game time has
 * built up, Update publishes that count as FPS and starts a new count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Soccer
{
    public class FPSCounter
    {
        int _frameRate = 0;
        int _frameCounter = 0;
        TimeSpan _elapsedTime = TimeSpan.Zero;

        public FPSCounter()
        {
        }

        public int FPS
        {
            get { return _frameRate; }
        }



        public void Update(GameTime gameTime)
        {
            _elapsedTime += gameTime.ElapsedGameTime;

            if (_elapsedTime > TimeSpan.FromSeconds(1))
            {
                // Subtracting one second, rather than zeroing, keeps the leftover time for the
                // next window.
                _elapsedTime -= TimeSpan.FromSeconds(1);

                _frameRate = _frameCounter;
                _frameCounter = 0;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            _frameCounter++;
        }
    }
}
