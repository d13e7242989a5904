using Microsoft.Xna.Framework;

using System;

namespace Soccer
{
    /// <summary>
    /// Randomizer - should be shared class for the entire game, for randomizing values
    /// </summary>
    public class Randomizer
    {
        public System.Random Random { get; private set; }

        float _incrementor;

        private bool _includeSlowmo;


        /// <summary>
        /// Randomizer
        /// </summary>
        /// <param name="includeSlowmo">If true, then Randomizer will be affected by slowmo</param>
        public Randomizer(bool includeSlowmo = true)
        {
            this.Random = new System.Random();
            this._includeSlowmo = includeSlowmo;
            // A random starting phase in [0, 2π) keeps separate instances from oscillating in
            // step.
            _incrementor = (float)(this.Random.NextDouble() * MathHelper.TwoPi);
        }


        /// <summary>
        /// Get a random number between a minimum and maximum range.
        /// </summary>
        /// <param name="min">Minimum number</param>
        /// <param name="max">Maximum number</param>
        public float GetRandomNumber(int min, int max)
        {
            // Result lies in [min, max) as a float.
            return (float)(min + this.Random.NextDouble() * (max - min));
        }

        public float GetOscillation(float frequency, float amplitude)
        {
            // Result stays within ±amplitude; higher frequency means faster oscillation for the
            // same phase step.
            return (float)(amplitude * Math.Sin(frequency * _incrementor));
        }

        public float GetOscillation2(float frequency, float amplitude)
        {
            return (float)(amplitude * Math.Cos(frequency * _incrementor));
        }

        public float GetRotation(float frequency, float amplitude)
        {
            return (float)(Math.Sin(frequency * _incrementor)* amplitude);
        }

        public void Update(GameTime gameTime)
        {
            float multiplier = 1f;
            if (_includeSlowmo)
                multiplier = Slowmo.SlowMoFactor;


            //completing incrementer for oscillation
            if (_incrementor >= MathHelper.TwoPi) _incrementor = 0;
            
            // Steps 0.05 per 1/60 s, which is 3 rad/s at factor 1, so the phase wraps about every
            // 2.1 s.
            _incrementor += 0.05f * multiplier * (float)gameTime.ElapsedGameTime.TotalSeconds* 60;
        }
    }
}
