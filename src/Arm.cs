/*
 * Positions and draws one arm sprite for a player and keeps an AttachedBall fixed to the arm's far
 * end. Each Update copies the player's arm angle into Rotation, recomputes the shoulder point and
 * arm tip in UpdatePos, then hands the tip to the ball before updating it. UpdatePos reads the
 * loaded texture's size, so LoadContent must run before the first Update or Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soccer;
using Soccer.Helpers;
using Microsoft.Xna.Framework.Content;

namespace Soccer
{
    public class Arm
    {
        AngledRectangle BoundingBox;
        private Texture2D _textureDefault;
        private Player _player;
        private float _offset;
        /// <summary>
        /// Sign multiplied into _offset: 1 or -1 picks which side of the player the shoulder sits
        /// on, and InversePos flips it.
        /// </summary>
        private int _inverse;
        private AttachedBall _ball;
        public Vector2 EndOfArmPos;
        private float _rotation = 0f;
        public Vector2 Position { get; set; }
        private Vector2 newPos;


        private AttachedBall Ball
        {
            get { return _ball; }
            set { _ball = value; }
        }

        public SpringLab2.Ball2D BallNode { get { return _ball.BallNode; } }

        public void InversePos()
        {
            _inverse *= -1;
        }
        public float Rotation { get { return _rotation; } set { _rotation = value; } }

        public Arm(Level level, Player player, float offset = 20f, int inverse = 1)
        {
            _offset = offset;
            _inverse = inverse;
            _player = player;
            _ball = new AttachedBall(level, player);
        }

        public void LoadContent(ContentManager Content)
        {
            // The texture is chosen by the player's color, so each color needs its own arm asset.
            _textureDefault = Content.Load<Texture2D>("all-assets/player/arm" + PlayerColorHelper.ColorAsString(_player.PlayerColor));
            _ball.LoadContent(Content);
            UpdatePos();
            _ball.SetBallPos(EndOfArmPos);
        }

        public void Update(GameTime gameTime)
        {
            Rotation = _player.ArmAngle;
            UpdatePos();
            _ball.SetArmPos(EndOfArmPos);
            Ball.Update(gameTime);
        }
        public void UpdatePos()
        {
            Vector2 center = _player.Position;
            // Shoulder point: the player's position shifted sideways by _offset * _inverse and
            // down 2, then rotated about the player by 90 degrees minus the wobbling velocity
            // angle. For example, offset 20, inverse -1 and a player at (100,100) give (80,102)
            // before rotation.
            newPos = MathHelperExt.RotateVector(new Vector2(_player.Position.X + (_offset * _inverse), _player.Position.Y + 2f), center, -_player.VelocityAngleWithWobble + MathHelper.ToRadians(90));
            BoundingBox = new AngledRectangle((int)(newPos.X - 5f), (int)newPos.Y - _textureDefault.Height / 2, _textureDefault.Width, _textureDefault.Height, Rotation);

            // The tip lies texture width minus 5 from the shoulder, matching the 5 px pivot used
            // in Draw, turned by the arm's rotation.
            EndOfArmPos = MathHelperExt.RotateVector(new Vector2(newPos.X + _textureDefault.Width - 5f, newPos.Y), newPos, -Rotation);
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_textureDefault, newPos, null, null, new Vector2(5f, _textureDefault.Height / 2), Rotation, null, Color.White, SpriteEffects.None, 0);

            if (Level.Debug)
            {
                Level.Brush.DrawRectangle(spriteBatch, BoundingBox, Color.Red, 1, 0);
                Level.DrawShadowedString(spriteBatch, Level.DebugFont, "x", new Vector2(EndOfArmPos.X - (int)Level.DebugFont.MeasureString("x").X / 2, EndOfArmPos.Y - ((int)Level.DebugFont.MeasureString("x").Y / 2)), Color.Yellow);
            }

            _ball.Draw(spriteBatch);
        }
    }

}
