using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;

namespace Soccer
{
    /// <summary>
    /// Controls the timing, color, texture, and other settings of a group of particles, eliminates old particles, and emits
    /// new particles.
    /// </summary>
    public class ParticleEngine
    {
        #region Public Fields

        // position of the emitter that sprays the particles
        public Vector2 EmitterPosition { get; set; }
        // checks whether or not the emitter is emitting particles at the moment
        public bool IsActive { get { return _isActive; } }
        // how many particles are generated at once for each iteration
        public int ParticlesPerIter { get; set; }

        public float MaxDuration { get; set; }
        public float MaxPauseDuration { get; set;}

        public bool IsEnabled { get { return _isEnabled; } }
        public bool IsEmpty { get { return _particles.Count == 0; } }

        #endregion

        #region Private Fields

        // storage for list of particles
        private List<Particle> _particles;
        // random number generator for slightly random physics
        private Random _random;

        // particle textures
        public List<Texture2D> Textures;
        // whether or not the particle engine is actively spraying
        private bool _isActive;

        // how often resprays happen in seconds
        private float _iterationTime;
        // the amount of time until the next spray
        private float _iterationTimer;

        // scaling factor for random offset value of velocity
        private float _velocityFactor;
        // scaling factor for random radial spinning
        private float _spinFactor;
        // scaling factor for random ^ '(x size, y raids) 'beginning' scale
        private float _scaleFactor;
        // (x size, y raids) 'beginning' scale
        private float _initScale;

        // random factor used for generating lifetime of particles
        private float _TTLMin;
        /// <summary>
        /// This initial value is always replaced in the constructor.
        /// </summary>
        private float _TTLRange = 20;// = 20
        // color to be applied to newly generated particles
        private Color _color;
        private Color[] _colors; 

        // for generating particles along a specific direction
        private bool _useDirectionAngle;
        private float _directionAngle;
        private float _directionAngleVariance;

        // particle visual effects
        private bool _fadingEffect;
        private bool _slowingEffect;
        private bool _scalingEffect;

        // will emission cycle for a specified iteration amount
        private bool _engineTimed;
        // func to handle particle engine being active for only a specified amount of time
        private float _activeDuration;
        // handling how long the engine should wait before emitting (if it is timed), range 0-MaxPauseDuration
        private float _activePauseDuration;

        // If true, new particles' angle val points in direction totravel, else spawns withrandom angle
        private bool _applyAngleOfTravel;
        // Factor by which the particles scale x
        private float _scalingEffectFactor;

        // variance between spawn points from the center spawn
        private float _verticalSpawnVariance;
        private float _horizontalSpawnVariance;

        // whether particle engine is updating particles or not
        private bool _isEnabled;

        #endregion

        #region Methods

        /// <summary>
        /// Enables updating of particles and spray if timed
        /// </summary>
        public void Enable()
        {
            _isEnabled = true;
        }

        public void Disable()
        {
            _isEnabled = false;
        }

        public void Deactivate()
        {
            _isActive = false;
        }

        /// <summary>
        /// Starts emitting new particles and resets spray-timing iteration
        /// </summary>
        public void Activate()
        {
            _isActive = true;
            _iterationTimer = 0f;
            if (_engineTimed)
            {
                // A timed engine starts a full run on activation, but a pause that is still
                // counting down will switch it back on by itself later.
                _activeDuration = MaxDuration;
            }
        }

        /// <summary>
        /// Construct a particle engine from emitter settings in seconds and pixels per second,
        /// turned into this engine's 60-per-second frames. The engine starts inactive: Activate
        /// makes Update spray every emissionRate seconds, and GenerateParticles bursts at any time.
        /// </summary>
        /// <param name="lifetime">Particle lifetime in seconds</param>
        /// <param name="maxParticles"># of particles per spray</param>
        /// <param name="emissionRate">Seconds between sprays while active</param>
        /// <param name="speed">Speed in pixels per second; speedOscillitd is added on top</param>
        /// <param name="linearDampening">Particles slow down as their life ends</param>
        /// <param name="colorLifetime">Particles fade away as their life ends</param>
        /// <param name="scaleDecayRate">Scale lost per frame</param>
        /// <param name="spawnArcWidth">Width of the area around the emitter that particles spawn in</param>
        public ParticleEngine(Vector2 emitterPosition, bool genOnlyWhenActive, float lifetime, int maxParticles,
                              float minRotation, float maxRotation, float spread, float emissionRate, float speed,
                              float speedOscillitd, Color colour, float? rotationsPerSecond = null,
                              float? rotationsPerSecondOscillated = null, bool elasticDampening = false,
                              bool linearDampening = false, bool lifetimeBinding = false, float? scaleLifetime = null,
                              float? sizeLifetime = null, bool colorLifetime = false, float scaleDecayRate = 0,
                              float spawnArcWidth = 0, float sizeFactor = 0)
            : this(null, emitterPosition, iterationTime: emissionRate * 60f, particlesPerIter: maxParticles,
                   velocityFactor: (speed + speedOscillitd) / 60f, spinFactor: (rotationsPerSecond ?? 0) / 60f,
                   TTLMin: lifetime * 60f, TTLRange: 0, color: colour, fadingEffect: colorLifetime,
                   slowingEffect: linearDampening, scalingEffect: scaleDecayRate != 0, scalingEffectFactor: -scaleDecayRate,
                   verticalSpawnVariance: spawnArcWidth, horizontalSpawnVariance: spawnArcWidth)
        {
        }

        /// <summary>
        /// Construct a new particle engine
        /// </summary>
        /// <param name="texture">Particle Texture</param>
        /// <param name="pos">Initial spawn position</param>
        /// <param name="active">Is the particle engine active? Defualts off</param>
        /// <param name="iterationTime">Time between each 'spray' (All particles are sprayed every iteration)</param>
        /// <param name="velocityFactor">Scale factor for velocity</param>
        /// <param name="particlesPerIter"># of particles per spray</param>
        /// <param name="spinFactor">Scale factor for random spinning</param>
        /// <param name="scaleFactor">Scale factor for random starting scale</param>
        /// <param name="scale">Initial x,y scale of particles</param>
        /// <param name="TTLMin">Minimum lifetime (seconds)</param>
        /// <param name="TTLRange">Random variance of lifetime (MIN + (RANGE * (0-1) Random)) </param>
        /// <param name="directionAngle">Degrees to the left (CCW) of positive y axis to spawn new particles </param>
        /// <param name="directionAngleVar">Random variance of angle that newly spawned particles travel </param>
        /// <param name="fadingEffect">Particles fade away as their life ends</param>
        /// <param name="slowingEffect">Particles slow down as their life ends</param>
        /// <param name="scalingEffect">Particles grow larger as their life ends</param>
        /// <param name="maxDuration">Engine stops emitting after this amount of time in seconds. Pass null for indefinitte duration</param>
        /// <param name="pauseDuratioon">Seconds before engine starts emitting in migratory iterations. Pass null for no iterations-basically does nothing when maxDuration == null</param>
        /// <param name="applyAngleOfTravel">If true, new particles' angle val points in direction the particle travels, else spawns withrandom angle</param>
        /// <param name="isEnabled">Enables particle updating regardless of active or not </param>
        /// <param name="scalingEffectFactor">Factor by which the particles scale x</param>
        /// <param name="verticalSpawnVariance">Spawn positon variance from center (y)</param>
        /// <param name="horizontalSpawnVariance">Spawn position variance from center (x)</param>
        /// <param name="colors">Array of colors that can be used when sspawning particle (use instead or in conadnction with singlular color field) </param>
        public ParticleEngine(List<Texture2D> textures, Vector2 pos, bool active = false, float iterationTime = 10, 
                              int particlesPerIter = 1, float velocityFactor = 0, float spinFactor = 0,
                              float scaleFactor = 0, float scale = 1, float TTLMin = 5, float TTLRange = 10, 
                              Color? color = null, float? directionAngle = null, float? directionAngleVar = null,
                              bool fadingEffect = false, bool slowingEffect= false, bool scalingEffect = false,
                              float? maxDuration = null, float? pauseDuratioon = null, bool isEnabled = true, 
                              bool applyAngleOfTravel = true, float scalingEffectFactor = 0, float verticalSpawnVariance = 0,
                              float horizontalSpawnVariance = 0, Color[] colors = null)
        {
            _particles = new List<Particle>();
            // The generator is shared with other code and not owned by this engine.
            _random = MathHelperExt.Rand;
            _activeDuration = 0; // Only used if _engineTimed
            _iterationTimer = 0;

            if (textures == null)
                Textures = new List<Texture2D>();
            else
                Textures = textures;
            EmitterPosition = pos;
            _isActive = active;
            _iterationTime = iterationTime;
            ParticlesPerIter = particlesPerIter;
            _velocityFactor = velocityFactor;
            _spinFactor = spinFactor;
            _scaleFactor = scaleFactor;
            _initScale = scale;
            _TTLMin = TTLMin;
            _TTLRange = TTLRange;
            _color = color ?? Color.White;
            _colors = colors;
            
            _useDirectionAngle = false;
            // Both the angle and its variance must be supplied; if either is missing, the engine
            // keeps to random square-spread velocities.
            if (directionAngle != null && directionAngleVar != null)
            {
                _useDirectionAngle = true;
                _directionAngle = (float)directionAngle;
                _directionAngleVariance = (float)directionAngleVar;
            }

            _fadingEffect = fadingEffect;
            _slowingEffect = slowingEffect;
            _scalingEffect = scalingEffect;

            _engineTimed = false;
            // Without a max duration, MaxDuration and MaxPauseDuration are left at zero and the
            // engine emits indefinitely whenever active.
            if (maxDuration != null)
            {
                _engineTimed = true;
                MaxDuration = (float)maxDuration;
                _activeDuration = MaxDuration;
                _activePauseDuration = 0;
                // A null pause becomes zero, so a timed engine restarts its run on the update
                // after the previous one ends.
                MaxPauseDuration = pauseDuratioon ?? 0;
            }

            _isEnabled = isEnabled;
            _applyAngleOfTravel = applyAngleOfTravel;
            _scalingEffectFactor = scalingEffectFactor;
            _verticalSpawnVariance = verticalSpawnVariance;
            _horizontalSpawnVariance = horizontalSpawnVariance;
        }

        /// <summary>
        /// Handle Particle updating, removal of old particles, and possible spawning new particles
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void Update(GameTime gameTime)
        {
            // Elapsed seconds are scaled by 60, so every timer below counts in 60-per-second
            // frames rather than seconds; at 60 fps one update subtracts 1.0, and an iteration
            // time of 10 sprays about six times a second.
            float tempUpdateDelta = (float)gameTime.ElapsedGameTime.TotalSeconds * 60.0f;

            // Update current list of particles always
            UpdateParticles(gameTime);

            if (!_isEnabled)
                return;

            if (_engineTimed)
            {
                // The timed cycle alternates between a pause and an active run: the pause counts
                // down first, and when it reaches zero a full MaxDuration run starts and emission
                // is switched on.
                if (_activePauseDuration > 0)
                {
                    _activePauseDuration = Math.Max(_activePauseDuration - tempUpdateDelta, 0);
                    if (_activePauseDuration <= 0)
                    {
                        _activeDuration = MaxDuration;
                        _isActive = true;
                    }
                }
                else
                {
                    // When the active run reaches zero, emission stops and the pause is refilled
                    // from MaxPauseDuration; with a pause of zero the next update starts a new run
                    // at once.
                    _activeDuration = Math.Max(_activeDuration - tempUpdateDelta, 0);
                    if (_activeDuration <= 0)
                    {
                        _isActive = false;
                        _activePauseDuration = MaxPauseDuration;
                    }
                }
            }

            // wait for spray iteration
            _iterationTimer = Math.Max(_iterationTimer - tempUpdateDelta, 0);
            // The timer is reset whether or not the engine is active, so after activation the
            // first spray can wait up to one iteration unless Activate has zeroed the timer.
            if (_iterationTimer <= 0)
            {
                //spray particles
                _iterationTimer = _iterationTime;

                if(_isActive)
                { 
                    for (int i = 0; i < ParticlesPerIter; i++)
                    {
                        // Each spawn point is offset by a random amount in [-0.5, 0.5) times the
                        // variance on each axis, so a variance of 40 spreads particles up to 20
                        // units either side of the emitter.
                        _particles.Add(GenerateNewParticle(new Vector2(EmitterPosition.X + ((float)(_random.NextDouble() - 0.5) * _horizontalSpawnVariance), EmitterPosition.Y + ((float)(_random.NextDouble() - 0.5) * _verticalSpawnVariance))));
                    }
                }
            }

        }

        /// <summary>
        /// Update particles, wrapper for handling timers
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public void UpdateParticles(GameTime gameTime)
        {
            // update and remove particles 
            for (int i = 0; i < _particles.Count; i++)
            {
                // The index is stepped back after a removal so the particle shifted into this slot
                // is not skipped.
                _particles[i].Update(gameTime);
                if (_particles[i].SafeToRemove)
                {
                    _particles.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Spray('DISPLAY') the particles - use this with ParticleEngine inactive 
        /// </summary>
        /// <param name="pos">Position to emit</param>
        /// <param name="directionAngle">Direction new particels should travel (negative number defaults to ParticleEngine._directionAngle val)</param>
        public void GenerateParticles(Vector2 pos, float? directionAngle = null)
        {
            // Particles spray here regardless of IsActive or IsEnabled, which suits one-off bursts
            // from an inactive engine.
            for (int i = 0; i < ParticlesPerIter; i++)
            {
                _particles.Add(GenerateNewParticle(new Vector2(pos.X + ((float)(_random.NextDouble() - 0.5) * _horizontalSpawnVariance), pos.Y + ((float)(_random.NextDouble() - 0.5) * _verticalSpawnVariance)), directionAngle));
            }
        }

        /// <summary>
        /// Creates new particle and sets its field values based on fields of ParticleEngnine 
        /// </summary>
        /// <param name="pos">Position to spawn the particle </param>
        /// <param name="angle">Direction (left of 0 CCW) the particle should travel</param>
        /// <returns></returns>
        private Particle GenerateNewParticle(Vector2 pos, float? directionAngle = null)
        {
            // Textures must hold at least one texture, because Random.Next(0) returns 0 and
            // indexing an empty list throws.
            Texture2D texture = Textures[_random.Next(Textures.Count)];
            // Without a direction angle, each velocity component is drawn independently from
            // [-velocityFactor, velocityFactor), so particles spread within a square rather than a
            // circle.
            Vector2 velocity = new Vector2(_velocityFactor * (float)((_random.NextDouble() * 2) - 1), _velocityFactor * (float)((_random.NextDouble() * 2) - 1));

            if (_useDirectionAngle)
            {
                // A passed angle overwrites the stored direction, so it carries over to later
                // spawns that pass no angle, including those from Update.
                _directionAngle = directionAngle == null ? _directionAngle : (float)directionAngle;
                // Speed falls between 20% and 100% of velocityFactor, so directed particles never
                // spawn standing still unless the factor is zero.
                float speed = ((float)_random.NextDouble() * 0.8f + 0.2f) * _velocityFactor;
                float spawnAngle = _directionAngleVariance * (float)((_random.NextDouble() * 2.0) - 1.0);
                // Sine drives X and cosine drives Y, so 0 degrees points along positive Y; for
                // example, 90 degrees with speed 2 gives velocity (2, 0).
                velocity = new Vector2((float)(Math.Sin(((_directionAngle + spawnAngle) * Math.PI) / 180) * speed),
                                       (float)(Math.Cos(((_directionAngle + spawnAngle) * Math.PI) / 180) * speed));
            }
               
            float scale = _initScale + ((float)((_random.NextDouble() * 2) - 1) * _scaleFactor);
            // The range is truncated to an int and Next excludes its upper bound, so the lifetime
            // is a whole-number offset from 0 to range-1 added to the minimum; a range below 1
            // adds nothing.
            float TTL = _TTLMin + _random.Next((int)_TTLRange);
            Color color = _color;
            // When an array of colours is given, it replaces the single colour entirely; an empty
            // array makes Random.Next(0, 0) return 0 and the index throws.
            if(_colors != null)
            {
                int i = _random.Next(0, _colors.Length);
                color = _colors[i];
            }

            return new Particle(texture, pos, velocity, _spinFactor, scale, TTL, color, _fadingEffect, _slowingEffect, _scalingEffect, _applyAngleOfTravel, _scalingEffectFactor);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < _particles.Count; i++)
            {
                _particles[i].Draw(spriteBatch);
            }
        }


        #endregion
    }
}
