/*
 * Animates one ball sprite that drifts at a random velocity, spins, and re-enters from a screen
 * edge after leaving the virtual screen. The constructor picks motion and spin, LoadContent picks
 * a texture, and each Update moves, respawns and rotates the ball before Draw renders it centred
 * on its position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Soccer
{
    /// <summary>
    /// Ball sprite that drifts and spins, and respawns at a screen edge once it has moved fully off
    /// screen. LoadContent must run before Update or Draw, which read _texture.
    /// </summary>
    class DrawableObject
    {
        Vector2 _pos;
        Vector2 _velocity;

        Texture2D _texture;

        float _rot;
        float _rotSpeed;
        float _rotDir;

        Random _rand;

        public bool IsVisible { get; private set; }

        public DrawableObject(Vector2 pos, Random rand)
        {
            _rand = rand;
            RandomizeMovement();
            _pos = pos;
            IsVisible = true;

            _rot = 1;
            // Spin per 1/60 s step lies between 1/300 and 0.01 radians, and Update doubles it.
            _rotSpeed = 1f / 300f + (float)(_rand.NextDouble() * (1f / 100f)) * 2f / 3f;
            // Math.Round of a value in [0, 1) gives 0 or 1, so the direction is -1 or +1.
            _rotDir = (float)Math.Round(_rand.NextDouble()) * 2 - 1;
            
        }

        public void RandomizeMovement()
        {
            // Each axis gets a magnitude from 0.2 to 1 pixels per 1/60 s step, with a random sign.
            _velocity.Y = (float)(0.2f + _rand.NextDouble() * (1 - 0.2f));
            _velocity.Y *= (int)(Math.Round(_rand.NextDouble()) * 2 - 1);

            _velocity.X = (float)(0.2f + _rand.NextDouble() * (1 - 0.2f));
            _velocity.X *= (int)(Math.Round(_rand.NextDouble()) * 2 - 1);
        }

        private void RandomizeMovementAndPosition()
        {
            RandomizeMovement();
            RandomizePosition();
        }

        private void RandomizePosition()
        {
            // A coin flip picks a top/bottom or a left/right entry, on the edge opposite the
            // travel direction: a Y velocity of 0.5 starts the ball one texture height above the
            // top, so it drifts down into view.
            if (_pos.Y >= Resolution.VirtualHeight + _texture.Height || _pos.Y <= 0 - _texture.Height || _pos.X <= 0 - _texture.Width || _pos.X >= Resolution.VirtualWidth + _texture.Width)
                if (_rand.Next(0, 2) == 1)
                {
                    _pos.X = (float)(0 + _rand.NextDouble() * Resolution.VirtualWidth);
                    if (_velocity.Y >= 0) _pos.Y = 0 - _texture.Height;
                    else _pos.Y = Resolution.VirtualHeight + _texture.Height;
                }
                else
                {
                    _pos.Y = (float)(0 + _rand.NextDouble() * Resolution.VirtualHeight);
                    if (_velocity.X >= 0) _pos.X = 0 - _texture.Width;
                    else _pos.X = Resolution.VirtualWidth + _texture.Width;
                }
        }

        public void LoadContent(ContentManager Content)
        {
            // The odds are 10% bowling, 20% basketball, 30% soccer4, 10% each for soccer3 and
            // soccer2, and 20% soccer1.
            double type = _rand.NextDouble();

            if (type < 0.1)
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/bowling1Small");
            else if (type < 0.3)
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/basketball1Small");
            else if (type < 0.6)
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/soccer4Medium");
            else if (type < 0.7)
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/soccer3Medium");
            else if (type < 0.8)
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/soccer2Medium");
            else
                _texture = Content.Load<Texture2D>("all-assets/graphics/balls/soccer1Medium");
        }

        public void ResetPosition()
        {
            _pos.X = _rand.Next(0, Resolution.VirtualWidth);
            _pos.Y = _rand.Next(0, Resolution.VirtualHeight);
        }

        public void Update(GameTime gameTime)
        {
            // Velocity is per 1/60 s, so at 30 fps each step moves about twice the velocity.
            _pos.X += _velocity.X * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);
            _pos.Y += _velocity.Y * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);

            // The ball is off screen once its centre is a full texture size past an edge. Velocity
            // is redrawn before the position, so the respawn edge matches the new direction.
            if (_pos.Y >= Resolution.VirtualHeight + _texture.Height || _pos.Y <= 0 - _texture.Height || _pos.X <= 0 - _texture.Width || _pos.X >= Resolution.VirtualWidth + _texture.Width)
            {
                RandomizeMovementAndPosition();
            }

            //rotation
            _rot += _rotSpeed * 2f * _rotDir * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);
            // C# % keeps the sign, so the angle stays within (-2π, 2π).
            _rot %= MathHelper.TwoPi;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(_texture, _pos, origin: new Vector2(_texture.Width / 2, _texture.Height / 2), rotation: _rot);
        }
    }
}
