/*
 * Keeps one static time-scale factor, SlowMoFactor, that other objects such as CircleProp multiply
 * into their per-frame movement. ToggleSlowmo switches the effect on or off, behind a 0.5-second
 * cooldown. Update counts the cooldown down, drains or refills a slow-motion budget, and eases the
 * factor between its minimum and 1. LoadContent must run before ToggleSlowmo or Update can play
 * their sounds. Because the factor is static, building a new instance resets it to 1.
 */
namespace Soccer
{
    /// <summary>
    /// The slow motion class responsible for decreasing the speed of all game objects in Level
    /// </summary>
    public class Slowmo
    {
        /// <summary>
        /// Seconds left before ToggleSlowmo will act again; it starts full, so an immediate toggle
        /// is ignored.
        /// </summary>
        private float _slowmoCd;

        /// <summary>
        /// After this much time, 0 slowmo time becomes full slowmo time
        /// </summary>
        private float _fullSlowmoTime;

        private float _slowmoTime;

        private bool _isSlowmoActive;

        private Microsoft.Xna.Framework.Audio.SoundEffect _slowmoActivateSound;
        private Microsoft.Xna.Framework.Audio.SoundEffect _slowmoDeactivateSound;

        public static float SlowMoFactor { get; private set; }

        /// <summary>
        /// Depletion and restoration are per 60th-second frame: a full budget of 900 drains at 78
        /// per second in about 11.5 s and refills at 36 per second in 25 s.
        /// </summary>
        private float _slowmoDepletionRate = 1.3f;
        private float _slowmoRestorationRate = 0.6f;
        /// <summary>
        /// Per second: easing from 1 down to 0.2 takes 0.8 / 2 = 0.4 s.
        /// </summary>
        private float _slowmoTransitionRate = 2.0f;
        private float _slowmoMaxCd = 0.5f;

        private float _minSlowmoFactor = 0.2f;
        private float _maxSlowmoTime = 900f;
        public Slowmo()
        {
            SlowMoFactor = 1.0f;
            _fullSlowmoTime = _maxSlowmoTime;
            _slowmoTime = _fullSlowmoTime;
            _slowmoCd = _slowmoMaxCd;
        }

        public void SlowToZero()
        {
            _isSlowmoActive = true;
            // A minimum of 0 lets the factor reach a full stop, zero depletion means the budget
            // never runs out and so never forces slow motion off, and a rate of 1 makes the stop
            // take one second.
            _minSlowmoFactor = 0;
            _slowmoDepletionRate = 0;
            _slowmoTransitionRate = 1f;
        }

        private void UpdateSlowmoCooldown(Microsoft.Xna.Framework.GameTime gameTime)
        {
            _slowmoCd = System.Math.Max(_slowmoCd - (float)gameTime.ElapsedGameTime.TotalSeconds, 0);
        }

        public void ToggleSlowmo()
        {
            // Presses during the cooldown are ignored and do not restart it.
            if (_slowmoCd > 0) { return; }

            _isSlowmoActive = !_isSlowmoActive;
            _slowmoCd = _slowmoMaxCd;

            if (_isSlowmoActive)
            {
                _slowmoActivateSound.Play();
            }
            else
            {
                _slowmoDeactivateSound.Play();
            }
        }
        
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            _slowmoActivateSound = Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("all-assets/sound/slowmo-on");
            _slowmoDeactivateSound = Content.Load<Microsoft.Xna.Framework.Audio.SoundEffect>("all-assets/sound/slowmo-off");
        }

        public void UnloadContent()
        {
        }

        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            UpdateSlowmoCooldown(gameTime);
            UpdateSlowMotion(gameTime);
        }

        private void UpdateSlowMotion(Microsoft.Xna.Framework.GameTime gameTime)
        {
            float delta = (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (_isSlowmoActive)
            {
                _slowmoTime -= _slowmoDepletionRate * delta * 60f;
                SlowMoFactor -= _slowmoTransitionRate * delta;
            }
            else
            {
                _slowmoTime += _slowmoRestorationRate * delta * 60f;
                SlowMoFactor += _slowmoTransitionRate * delta;
            }
            _slowmoTime = Microsoft.Xna.Framework.MathHelper.Clamp(_slowmoTime,
                0, _fullSlowmoTime);

            // When the budget empties, slow motion is forced off with its sound; the next update
            // refills the budget, so this happens once per emptying.
            if (_slowmoTime <= 0)
            {
                _isSlowmoActive = false;
                _slowmoDeactivateSound.Play();
            }
            // The clamp keeps the factor in [_minSlowmoFactor, 1] after the fixed-rate step.
            SlowMoFactor = Microsoft.Xna.Framework.MathHelper.Clamp(SlowMoFactor, _minSlowmoFactor, 1);
        }
    }
}
