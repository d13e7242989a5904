/*
 * Draws one animated leg of a player. An oscillator swings the leg's anchor point and stretches
 * its sprite back and forth. SetOscillatingMag sets the oscillator's speed in proportion to a
 * given velocity magnitude. The texture is picked by the player's color. Passing inverse -1
 * mirrors the offset and the swing, so two legs can move in opposite phase.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;

namespace Soccer
{
  public class Leg
  {
    private Texture2D _textureDefault;
    private Player _player;
    private float _offset;
    private int _inverse;

    /// <summary>
    /// Starts at frequency 5 with slow-motion scaling on; SetOscillatingMag replaces the frequency.
    /// </summary>
    private Oscillator _oscillator = new Oscillator(5, true);

    public float Rotation { get; set; } = 0;
    public Leg(Player player, float offset = 10, int inverse = 1)
    {
      _offset = offset;
      _inverse = inverse;
      _player = player;
    }

    public void LoadContent(ContentManager Content)
    {
      _textureDefault = Content.Load<Texture2D>("all-assets/player/leg" + PlayerColorHelper.ColorAsString(_player.PlayerColor));
    }

    public void SetRotation(float rotation)
    {
      Rotation = rotation;
    }
    public void SetOscillatingMag(float VelocityMagnitude)
    {
      _oscillator.Frequency = VelocityMagnitude * 5;
    }

    public void Update(GameTime gameTime)
    {
      _oscillator.Update(gameTime);
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      Vector2 pos = _player.Position;

      // The anchor is shifted sideways by inverse times offset and bobbed vertically by up to 3
      // pixels of the sine. It is then passed to MathHelperExt.RotateVector with the player
      // position and an angle of -Rotation minus 90 degrees.
      Vector2 newPos = MathHelperExt.RotateVector(new Vector2(pos.X + (_inverse * _offset), pos.Y + (_inverse * _oscillator.GetSin(3))), pos, -Rotation - MathHelper.ToRadians(90));

      float width = 10;

      // The sign of the mirrored sine picks the stretch direction. Example: a 40-pixel-wide
      // texture with inverse 1 and sine -0.5 gives width 10 + 0.5*30 = 25, drawn from a
      // left-middle origin. At sine +0.5 the same width is drawn flipped from a right-edge origin.
      if (_oscillator.GetSin() * _inverse < 0)
      {
        // Goes through the optional-argument Draw extension with a destination rectangle, so no
        // scale applies.
        spriteBatch.Draw(_textureDefault, null, new Rectangle((int)newPos.X, (int)newPos.Y, (int)(width - _inverse * _oscillator.GetSin(_textureDefault.Width - width)), _textureDefault.Height), null, new Vector2(0, _textureDefault.Height / 2), Rotation, null, Color.White, SpriteEffects.None, 0);
      }
      else
      {
        spriteBatch.Draw(_textureDefault, null, new Rectangle((int)newPos.X, (int)newPos.Y, (int)(width + _inverse * _oscillator.GetSin(_textureDefault.Width - width)), _textureDefault.Height), null, new Vector2(_textureDefault.Width, _textureDefault.Height / 2), Rotation, null, Color.White, SpriteEffects.FlipHorizontally, 0);
      }
      if (Level.Debug)
        Level.Brush.DrawRectangle(spriteBatch, new AngledRectangle((int)newPos.X, (int)newPos.Y, (int)(width - _inverse * _oscillator.GetSin(_textureDefault.Width - width)), _textureDefault.Height, Rotation), Color.Red, 1);
    }
  }
}
