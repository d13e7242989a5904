/*
 * Countdown in seconds: Reset loads the maximum, Update subtracts elapsed time, and IsZero reports
 * expiry. A new timer starts already expired.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Soccer
{
    public class Timer
    {
        float _coolDown;
        float _maxCoolDown;

        public bool IsZero { get { return _coolDown <= 0; } }

        public Timer(float maxCoolDown = 1f)
        {
            _maxCoolDown = maxCoolDown;
            _coolDown = 0;
        }

        public void Reset()
        {
            _coolDown = _maxCoolDown;
        }

        public void Update(GameTime gameTime)
        {
            // The value is held at 0, so with a maximum of 1, two 0.6 s updates end at 0.
            _coolDown = Math.Max(_coolDown - (float)gameTime.ElapsedGameTime.TotalSeconds, 0);
        }
    }
}
