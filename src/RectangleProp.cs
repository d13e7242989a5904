/*
 * A static prop drawn centered on Position with a fixed rotation that defaults to -45 degrees,
 * using a texture from "all-assets/props/". It exposes an axis-aligned and an angled bounding box,
 * both built from Position and localBounds. LoadContent must run before either box or Draw is
 * used, since all three read the texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Soccer
{
  public class RectangleProp
  {
    private Texture2D _textureDefault;
    private Level _level;
    private string textureStr;
    protected Rectangle localBounds;
 
    public Rectangle BoundingBox
    {
      get
      {
        // Moves from the centered position to the texture's top-left, then adds the local offset.
        // Example: Position (100,50) with a 40x20 texture gives left 80 and top 40, with size
        // 40x20.
        var left = (int)Math.Round(Position.X - (_textureDefault.Width / 2)) + localBounds.X;
        var top = (int)Math.Round(Position.Y - _textureDefault.Height / 2) + localBounds.Y;

        return new Rectangle(left, top, localBounds.Width, localBounds.Height);
      }
    }

    public AngledRectangle BoundingBoxA
    {
      get
      {
        var left = (int)Math.Round(Position.X - (_textureDefault.Width / 2)) + localBounds.X;
        var top = (int)Math.Round(Position.Y - _textureDefault.Height / 2) + localBounds.Y;

        return new AngledRectangle(left, top, localBounds.Width, localBounds.Height, this.Rotation);
      }
    }

    public float Rotation { get; set; } = 0;

    public Vector2 Position { get; set; }
    public RectangleProp(Level level, Vector2 pos, float angleDegrees = -45f, string str = "crowd")
    {
      textureStr = str;
      _level = level;
      Rotation = MathHelper.ToRadians(angleDegrees);
      Position = pos;
    }

    public void LoadContent(ContentManager Content)
    {
      _textureDefault = Content.Load<Texture2D>("all-assets/props/" + textureStr);
      // With a factor of 1, the bounds cover the full texture and both offsets come out 0.
      var width = (int)(_textureDefault.Width * 1);
      var xOffset = (_textureDefault.Width - width) / 2;
      var height = (int)(_textureDefault.Height * 1);
      var yOffset = (_textureDefault.Height - height) / 2;
      localBounds = new Rectangle(xOffset, yOffset, width, height);
    }

    public void Update(GameTime gameTime)
    {

    }

    public void Draw(SpriteBatch spriteBatch)
    {
      // Uses the optional-argument Draw extension with a position and a centered origin, so the
      // sprite is centered on Position.
      spriteBatch.Draw(_textureDefault, Position, null, null, new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2), Rotation, null, Color.White, SpriteEffects.None, 0);
      if (Level.Debug)
      {
        Level.Brush.DrawRectangle(spriteBatch, BoundingBoxA, Color.Red, 1);
      }
    }
  }
}
