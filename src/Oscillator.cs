/*
 * Keeps a phase angle that advances with elapsed time, Frequency and, optionally, the slow-motion
 * factor. GetSin and GetCos return the sine or cosine of that angle at a chosen amplitude.
 */
using Microsoft.Xna.Framework;
using System;

namespace Soccer
{
  public class Oscillator
  {
    private float _incrementor;
    public float Frequency { get; set; }
    private bool _includeSlowmo;

    public Oscillator(float frequency = 1, bool includeSlowmo = true)
    {
      Frequency = frequency;
      _includeSlowmo = includeSlowmo;
      _incrementor = 0;
    }

    public float GetSin(float amplitude = 1)
    {
      return (float)(amplitude * Math.Sin(_incrementor));
    }
    public float GetCos(float amplitude = 1)
    {
      return (float)(amplitude * Math.Cos(_incrementor));
    }

    public void Update(GameTime gameTime)
    {
      float slowmofactor = 1.0f;
      if (_includeSlowmo)
      {
        slowmofactor = Slowmo.SlowMoFactor;
      }

      // The step is 0.05*Frequency radians per 60th of a second. At 60 fps and Frequency 5, that
      // is 0.25 radians per frame.
      _incrementor += 0.05f * Frequency * slowmofactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;

      // Resets to 0 rather than subtracting 2π, so any overshoot past a full turn is dropped.
      if (_incrementor > MathHelper.TwoPi)
      {
        _incrementor = 0;
      }
    }
  }
}
