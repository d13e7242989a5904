/*
 * Draws a single car texture at the center of the virtual screen, plus its bounding box outline.
 * Each Update advances its own oscillator, and SetOscillatingMag changes that oscillator's
 * frequency. Draw reads neither the oscillator nor the player.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;

namespace Soccer
{
  public class OscillatorObject2
  {
    private AngledRectangle BoundingBox;
    private Texture2D _textureDefault;
    private Player _player;
    private float _offset;
    private int _inverse;
    public Vector2 Position { get; set; }

    private Oscillator _oscillator = new Oscillator(5, true);

    public float Rotation { get; set; } = 0;
    public OscillatorObject2(Player player, float offset = 10, int inverse = 1)
    {
      _offset = offset;
      _inverse = inverse;
      _player = player;
      Position = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);
    }

    public void LoadContent(ContentManager Content)
    {
      _textureDefault = Content.Load<Texture2D>("all-assets/player-ship-parts/car");

      // The box is built once here from the position, texture size and rotation at load time.
      // Later changes to Position or Rotation don't move it.
      BoundingBox = new AngledRectangle((int)Position.X, (int)Position.Y, _textureDefault.Width, _textureDefault.Height, Rotation);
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
      // Origin (0,0) puts the texture's top-left at Position. The box outline is drawn every
      // frame, with no Level.Debug check like the props have.
      spriteBatch.Draw(_textureDefault, Position, null, null, new Vector2(0, 0), Rotation, null, Color.White, SpriteEffects.None, 0);
      Level.Brush.DrawRectangle(spriteBatch, BoundingBox, Color.Red, 1);
    }
  }
}
