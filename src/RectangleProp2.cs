/*
 * Tiles the "goalNet" texture, tinted by a color, over an area given by Dimensions, with Position
 * as the area's top-center. Rotation is set to 0. LoadContent sizes localBounds from Dimensions
 * and must run before Draw or either bounding box is used.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Soccer
{
  public class RectangleProp2
  {
    private Texture2D _textureDefault;
    private Level _level;
    private string textureStr;
    protected Rectangle localBounds;
    private Color _color;
 
    public Rectangle BoundingBox
    {
      get
      {
        var left = (int)Math.Round(Position.X - (_textureDefault.Width / 2)) + localBounds.X;
        var top = (int)Math.Round(Position.Y - _textureDefault.Height / 2) + localBounds.Y;

        return new Rectangle(left, top, localBounds.Width, localBounds.Height);
      }
    }

    public AngledRectangle BoundingBoxA
    {
      get
      {
        // Position is the top-center here: left lies half the width to the left, and top is
        // Position.Y itself. Example: Position (200,100) and Dimensions (100,50) give a box at
        // (150,100) of size 100x50.
        var left = (int)Math.Round(Position.X - Dimensions.X / 2) + localBounds.X;
        var top = (int)Math.Round(Position.Y) + localBounds.Y;

        return new AngledRectangle(left, top, localBounds.Width, localBounds.Height, this.Rotation);
      }
    }

    public float Rotation { get; set; } = 0;

    public Vector2 Position { get; set; }
    public Vector2 Dimensions { get; set; }
    public RectangleProp2(Level level, Vector2 pos, Vector2 dim, Color color, float angleDegrees = -45f)
    {
      textureStr = "goalNet";
      _level = level;
      _color = color;
      Dimensions = dim;
      Rotation = MathHelper.ToRadians(0f);
      Position = pos;
    }

    public void LoadContent(ContentManager Content)
    {
      _textureDefault = Content.Load<Texture2D>("all-assets/props/" + textureStr);
      var width = (int)Dimensions.X;
      var height = (int)Dimensions.Y;
      var boundsWidth = (int)(width * 1);
      var xOffset = (width - boundsWidth) / 2;
      var boundsHeight = (int)(height * 1);
      var yOffset = (height - boundsHeight) / 2;
      localBounds = new Rectangle(xOffset, yOffset, boundsWidth, boundsHeight);
    }

    public void Update(GameTime gameTime)
    {
    }

    public void Draw(SpriteBatch spriteBatch)
    {

      var width = (int)Dimensions.X;
      var height = (int)Dimensions.Y;
      // Columns count only whole tiles across X. The row loop runs from 0 through counterY
      // inclusive, giving one row more than fits. Example: Dimensions (100,50) with a 30x20
      // texture gives 3 columns and 3 rows, covering 90x60.
      var counter = (int)(Dimensions.X / _textureDefault.Width);
      var counterY = (int)(Dimensions.Y / _textureDefault.Height);
      for (int i = 0; i < counter; i++)
      {
        for (int j = 0; j <= counterY; j++)
        {
          // The origin sits at the tile's top-center, so adding half the texture width puts tile
          // i's left edge at Position.X - width/2 + i times the texture width.
          spriteBatch.Draw(_textureDefault, new Rectangle((int)Position.X + i * _textureDefault.Width - width / 2 + _textureDefault.Width / 2, (int)Position.Y + j * _textureDefault.Height, _textureDefault.Width, _textureDefault.Height), new Rectangle(0, 0, _textureDefault.Width, _textureDefault.Height), _color, 0, new Vector2(_textureDefault.Width / 2, 0), SpriteEffects.None, 1f);
        }
      }
      if (Level.Debug)
      {
        Level.Brush.DrawRectangle(spriteBatch, BoundingBoxA, Color.Red, 1);
      }
    }
  }
}
