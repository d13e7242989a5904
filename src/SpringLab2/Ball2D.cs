/*
 * Moves a ball with mass by adding acceleration to velocity, reducing speed by friction and
 * advancing position scaled by elapsed time and the Soccer.Slowmo factor. Every position write
 * also moves the bounding circle. Update does the whole step and repairs NaN results;
 * UpdateVelocity and UpdatePosition split it into two calls.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using SpringLab;

namespace SpringLab2
{
    /// <summary>
    /// Класс для хранения и обработки физики вершины.
    /// </summary>
    public class Ball2D
    {
        private float _velocityFactor;
        private Vector2 _centerPosition = new Vector2(0, 0);
        public Vector2 CenterPosition
        {
            get { return _centerPosition; }
            set
            {
                _centerPosition = value;
                // The circle is read, its centre changed, and it is assigned back, so
                // BoundingCircle follows CenterPosition.
                Soccer.Circle circle = BoundingCircle;
                circle.Center = _centerPosition;
                BoundingCircle = circle;
            }
        }

        public Vector2 Acceleration { get; set; }

        public Vector2 Velocity { get; set; }

        public float Mass { get; private set; }

        public Soccer.Circle BoundingCircle { get; set; }

        public float VelocityAngle
        {
            get
            {
                return MathHelper.ToDegrees(Soccer.Helpers.MathHelperExt.CalculateVectorAngle(Velocity));
            }
        }

        public float VelocityMagnitude
        {
            get { return Velocity.Length(); }
        }

        /// <summary>
        /// Создает узел.
        /// </summary>
        /// <param name="position">Координаты узла.</param>
        /// <param name="mass">Масса узла (чем больше, тем меньше влияет ускорение).</param>
        public Ball2D(Vector2 position, float mass, float velocityFactor = 0.1f)
        {
            _velocityFactor = velocityFactor;

            // Negative masses become 0; zero itself is kept.
            Mass = Math.Max(0f, mass);
            CenterPosition = position;
        }

        public Ball2D(float posX, float posY, float mass)
            : this(new Vector2(posX, posY), mass)
        { }

        /// <summary>
        /// Обновляет физику вершин.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Velocity += Acceleration * Soccer.Slowmo.SlowMoFactor;

            float vel = Velocity.Length();
            // A NaN velocity fails this test, skips friction and is zeroed further down.
            if (vel > 0)
            {
                Vector2 velDirection = Velocity / Velocity.Length();
                // Speed drops by _velocityFactor per 1/60 s. With 0.1, slowmo 1 and a 1/30 s
                // frame, speed 3 becomes 2.8. A negative result is held at 0, and the direction is
                // kept.
                float newVel = Velocity.Length() - _velocityFactor * Soccer.Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;
                newVel = Math.Max(0f, newVel);
                Velocity = velDirection * newVel;
            }

            // Acceleration is cleared after use, so forces must be applied again before each step.
            Acceleration *= 0f;
            CenterPosition = CenterPosition + Velocity * Soccer.Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;

            if (CenterPosition.IsNan())
            {
                // A NaN position moves to the point given by the virtual width and height.
                CenterPosition = new Vector2(Soccer.Resolution.VirtualWidth, Soccer.Resolution.VirtualHeight);
            }

            if (Velocity.IsNan())
            {
                Velocity = new Vector2(0, 0);
            }
        }

        /// <summary>
        /// Friction here is 10 units per second times slowmo and does not use _velocityFactor. At
        /// 60 fps that is about 0.167 per frame.
        /// </summary>
        public void UpdateVelocity(GameTime gameTime)
        {
            Velocity += Acceleration * Soccer.Slowmo.SlowMoFactor;

            //Подстраиваемся под 60fps, если выше – трение больше, если ниже – трение меньше
            if (Velocity.X != 0 || Velocity.Y != 0)
                Velocity = Vector2.Normalize(Velocity) * Math.Max(0f, Velocity.Length() - Soccer.Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 10f);

            Acceleration *= 0f;
        }

        /// <summary>
        /// Moves by Velocity per 1/60 s, with the same scaling as Update but no NaN resets.
        /// </summary>
        public void UpdatePosition(GameTime gameTime)
        {
            CenterPosition = CenterPosition + Velocity * Soccer.Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;
        }
    }
}
