using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;

namespace Soccer
{
    /// <summary>
    /// One player of a match, steered by one gamepad: walks on two legs with the left stick and
    /// swings the ball on its arm with the right stick. Angles are radians in screen orientation,
    /// so a positive turn is clockwise.
    /// </summary>
    public class Player
    {
        /// <summary>
        /// Pixels per 60 fps frame at a full stick.
        /// </summary>
        private const float MAX_SPEED = 5f;
        private const float TELEPORT_DISTANCE = 150f;
        private const float ARM_DEAD_ZONE = 0.25f;
        private const float WOBBLE = 0.1f;

        /// <summary>
        /// The player that moved last; Velocity reads its velocity.
        /// </summary>
        private static Player _mover;

        private Level _level;
        private Texture2D _textureDefault;
        private Texture2D _headTexture;
        private Arm _arm;
        /// <summary>
        /// The side the arm sits on, as Arm's inverse: 1 while it points to the left of the
        /// heading, -1 to the right.
        /// </summary>
        private int _armSide = 1;
        private Leg _leftLeg;
        private Leg _rightLeg;
        private Oscillator _wobble = new Oscillator(5, true);
        private ParticleEngine _particles;
        private float _heading;
        private float _moveMagnitude;

        /// <summary>
        /// Velocity of the player that moved last, zero while no player has moved.
        /// </summary>
        public static Vector2 Velocity { get { return _mover == null ? Vector2.Zero : _mover.WalkVelocity; } }

        /// <summary>
        /// Unit vector of the way the player faces.
        /// </summary>
        private Vector2 Heading
        {
            get { return new Vector2((float)Math.Cos(_heading), (float)Math.Sin(_heading)); }
        }

        /// <summary>
        /// Pixels per 60 fps frame along the heading.
        /// </summary>
        private Vector2 WalkVelocity
        {
            get { return Heading * _moveMagnitude * MAX_SPEED; }
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public PlayerColor PlayerColor { get; private set; }
        public Vector2 Position { get; private set; }
        public float ArmAngle { get; private set; }
        public float PrevArmAngle { get; private set; }
        /// <summary>
        /// True when the last change of ArmAngle turned clockwise.
        /// </summary>
        public bool SpinDirection { get; private set; }
        public float VelocityAngleWithWobble { get; private set; }
        public Texture2D Texture { get { return _textureDefault; } }

        public AngledRectangle BoundingBox
        {
            get { return new AngledRectangle(BoundingBox2, VelocityAngleWithWobble); }
        }

        public Rectangle BoundingBox2
        {
            get
            {
                return new Rectangle((int)(Position.X - _textureDefault.Width / 2f), (int)(Position.Y - _textureDefault.Height / 2f),
                    _textureDefault.Width, _textureDefault.Height);
            }
        }

        /// <summary>
        /// initialPos is the offset from the screen centre; the player starts facing the centre.
        /// </summary>
        public Player(Level level, PlayerIndex index, PlayerColor color, Vector2 initialPos)
        {
            _level = level;
            PlayerIndex = index;
            PlayerColor = color;
            Position = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2) + initialPos;
            _heading = initialPos.X > 0 ? MathHelper.Pi : 0f;
            VelocityAngleWithWobble = _heading;
            ArmAngle = _heading;
            PrevArmAngle = _heading;

            _leftLeg = new Leg(this, 10, 1);
            _rightLeg = new Leg(this, 10, -1);
            _arm = new Arm(level, this);
        }

        public void LoadContent(ContentManager Content)
        {
            string colour = PlayerColorHelper.ColorAsString(PlayerColor);
            _textureDefault = Content.Load<Texture2D>("all-assets/player/body" + colour);
            _headTexture = Content.Load<Texture2D>("all-assets/player/head" + colour);
            _leftLeg.LoadContent(Content);
            _rightLeg.LoadContent(Content);
            _arm.LoadContent(Content);

            _particles = new ParticleEngine(
                emitterPosition: Position,
                genOnlyWhenActive: false,
                lifetime: 1f,
                maxParticles: 20,
                minRotation: 0f,
                maxRotation: 0f,
                spread: 0f,
                emissionRate: 1f,
                speed: 60f,
                speedOscillitd: 60f,
                colour: PlayerColorHelper.ColorAsRgb(PlayerColor),
                colorLifetime: true);
            _particles.Textures.Add(Content.Load<Texture2D>("all-assets/particles/star"));
        }

        /// <summary>
        /// Left stick: magnitude 0..1 sets the speed, angle is the stick's, up being screen up.
        /// </summary>
        public void DelegateMovement(float magnitude, float angle)
        {
            _moveMagnitude = magnitude;
            if (magnitude > 0)
            {
                _heading = -angle;
                _mover = this;
            }
        }

        /// <summary>
        /// Right stick: past the dead zone the arm points where the stick does.
        /// </summary>
        public void DelegateArm(float magnitude, float angle)
        {
            if (magnitude < ARM_DEAD_ZONE || -angle == ArmAngle)
                return;

            PrevArmAngle = ArmAngle;
            ArmAngle = -angle;
            // The turn is taken the short way round, so crossing +-180 degrees keeps its direction.
            float turn = MathHelper.WrapAngle(ArmAngle - PrevArmAngle);
            SpinDirection = turn > 0;
        }

        /// <summary>
        /// Jumps along the heading and leaves a burst of particles where the player stood.
        /// </summary>
        public void Teleport()
        {
            _particles.GenerateParticles(Position);
            Position += Heading * TELEPORT_DISTANCE;
            KeepInside();
        }

        public void ToggleSlowmo()
        {
            _level.ToggleSlowmo();
        }

        private void KeepInside()
        {
            float halfWidth = _textureDefault.Width / 2f;
            float halfHeight = _textureDefault.Height / 2f;
            Position = new Vector2(MathHelper.Clamp(Position.X, halfWidth, Resolution.VirtualWidth - halfWidth),
                MathHelper.Clamp(Position.Y, halfHeight, Resolution.VirtualHeight - halfHeight));
        }

        public void Update(GameTime gameTime)
        {
            Position += WalkVelocity * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;
            KeepInside();

            _wobble.Update(gameTime);
            VelocityAngleWithWobble = _heading + (_moveMagnitude > 0 ? _wobble.GetSin(WOBBLE) : 0f);

            // The arm moves to the shoulder on the side it points to.
            int side = Math.Sin(ArmAngle - _heading) < 0 ? 1 : -1;
            if (side != _armSide)
            {
                _arm.InversePos();
                _armSide = side;
            }

            _leftLeg.SetOscillatingMag(_moveMagnitude);
            _rightLeg.SetOscillatingMag(_moveMagnitude);
            _leftLeg.SetRotation(_heading);
            _rightLeg.SetRotation(_heading);
            _leftLeg.Update(gameTime);
            _rightLeg.Update(gameTime);
            _arm.Update(gameTime);
            _particles.Update(gameTime);
        }

        public void DrawParticles(SpriteBatch spriteBatch)
        {
            _particles.Draw(spriteBatch);
        }

        public void DrawLegs(SpriteBatch spriteBatch)
        {
            _leftLeg.Draw(spriteBatch);
            _rightLeg.Draw(spriteBatch);
        }

        public void DrawArms(SpriteBatch spriteBatch)
        {
            _arm.Draw(spriteBatch);
        }

        public void DrawBody(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_textureDefault, Position, null, null, new Vector2(_textureDefault.Width / 2f, _textureDefault.Height / 2f),
                VelocityAngleWithWobble, null, Color.White, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws what sits on top of the body: the head.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_headTexture, Position, null, null, new Vector2(_headTexture.Width / 2f, _headTexture.Height / 2f),
                VelocityAngleWithWobble, null, Color.White, SpriteEffects.None, 0);
        }
    }
}
