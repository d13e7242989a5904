/*
 * Holds one textured sprite with a fixed tint, rotation and optional size, loaded from under
 * "all-assets/" and drawn with the texture's center as origin. The constructor takes rotation in
 * degrees and may leave width or height open. LoadContent fills any open side from the texture's
 * own size, so it must run before any Draw. The Draw variants differ only in whether position,
 * size, rotation and flip come from stored values or from per-call arguments.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer
{
  public class DrawProp
  {
    private Texture2D _textureDefault;
    private Level _level;
    private readonly Vector2 _position;
    private readonly string _textureStr;
    public Vector2 Dimensions { get; set; }
    private readonly Color _color;
    private readonly float _rotation;

    public float Width { get; private set; }
    public float Height { get; private set; }
    /// <summary>
    /// Records whether a size was passed, since a given 0 and an omitted size both leave Width or
    /// Height at 0.
    /// </summary>
    private readonly bool _widthHasValue;
    private readonly bool _heightHasValue;
    

    public DrawProp(Level level, Vector2 pos, string textureStr, Color color, float angleDegrees = 0f, float? width = null, float? height = null)
    {
      _level = level;
      _position = pos;
      _textureStr = textureStr;
      _color = color;
      _rotation = MathHelper.ToRadians(angleDegrees);
      Width = width ?? 0;
      Height = height ?? 0;
      _widthHasValue = width.HasValue;
      _heightHasValue = height.HasValue;
    }

    public void LoadContent(ContentManager content)
    {
      _textureDefault = content.Load<Texture2D>("all-assets/" + _textureStr);

      // Example: built with width 64 and no height, a 32x48 texture gives Width 64 and Height 48.
      Width = _widthHasValue ? Width : _textureDefault.Width;
      Height = _heightHasValue ? Height : _textureDefault.Height;
    }

    public void Update(GameTime gameTime)
    {

    }

    public void Draw(SpriteBatch spriteBatch, Vector2 newPos, float newWidth, float newHeight)
    {
      // With a destination rectangle, the origin is measured in source-texture pixels. The
      // texture's center therefore lands on newPos, and the sprite is stretched around it to
      // newWidth by newHeight.
      spriteBatch.Draw(_textureDefault, new Rectangle((int)newPos.X, (int)newPos.Y, (int)newWidth, (int)newHeight), new Rectangle(0, 0, _textureDefault.Width, _textureDefault.Height), _color, _rotation, new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2), SpriteEffects.None, 1f);
    }
    
    public void Draw(SpriteBatch spriteBatch, Vector2 newPos, SpriteEffects effects = SpriteEffects.None)
    {
      spriteBatch.Draw(_textureDefault, new Rectangle((int)newPos.X, (int)newPos.Y, (int)Width, (int)Height), new Rectangle(0, 0, _textureDefault.Width, _textureDefault.Height), _color, _rotation, new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2), effects, 1f);
    }

    /// <summary>
    /// Unlike the constructor's stored angle, newRotation is taken in degrees on every call and
    /// converted here.
    /// </summary>
    public void DrawRot(SpriteBatch spriteBatch, Vector2 newPos, float newRotation)
    {
      spriteBatch.Draw(_textureDefault, new Rectangle((int)newPos.X, (int)newPos.Y, (int)Width, (int)Height), new Rectangle(0, 0, _textureDefault.Width, _textureDefault.Height), _color, MathHelper.ToRadians(newRotation), new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2), SpriteEffects.None, 1f);
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      spriteBatch.Draw(_textureDefault, new Rectangle((int)_position.X, (int)_position.Y, (int)Width, (int)Height), new Rectangle(0, 0, _textureDefault.Width, _textureDefault.Height), _color, _rotation, new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2), SpriteEffects.None, 1f);
    }
  }
}
