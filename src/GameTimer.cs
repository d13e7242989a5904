using Microsoft.Xna.Framework;
using System;

namespace Soccer
{
    /// <summary>
    /// Tool for counting active gameplay time
    /// </summary>
    public class GameTimer
    {
        public float Time { get; private set; }
        private bool _active;
        public bool IsActive { get { return _active; } }
        private bool _slowmotionDependant;
        public bool IsSlowmoDependant { get { return _slowmotionDependant; } }


        /// <summary>
        /// Creates an inactive timer at 0
        /// </summary>
        /// <param name="slowmoDependant">If true, the timer is affected by slowmo</param>
        public GameTimer(bool slowmoDependant = false)
        {
            this.Time = 0;
            this._active = false;
            this._slowmotionDependant = slowmoDependant;
        }

        public void Start(float time = 0)
        {
            // Values within ±0.1 leave Time as it is, so Start() after Pause resumes rather than
            // restarting; Start(5) sets 5.
            if (Math.Abs(time) > 0.1f)
            {
                this.Time = time;
            }

            this._active = true;
        }

        /// <summary>
        /// Keeps Time; only Stop and Reset clear it.
        /// </summary>
        public void Pause()
        {
            this._active = false;
        }

        public void Stop() //resets timer to 0
        {
            this.Time = 0;
            this._active = false;
        }

        //resets timer to 0
        public void Reset()
        {
            // Leaves the active state unchanged, so a running timer keeps counting from 0.
            this.Time = 0;
        }

        public void Update(GameTime gameTime)
        {
            // Inactive timers never advance; slowmo-dependent ones are scaled by
            // Slowmo.SlowMoFactor.
            if (this._active && this._slowmotionDependant)
                Time += (float)gameTime.ElapsedGameTime.TotalSeconds * Slowmo.SlowMoFactor;
            else if (this._active)
                Time += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }



    }
}
