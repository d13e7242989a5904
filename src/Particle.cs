/*
 * One particle is moved frame by frame until its time-to-live runs out. Optional effects slow it,
 * shrink or grow it, fade it, and turn it to its direction of travel. An owner calls Update and
 * Draw each frame and drops the particle once SafeToRemove is true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Soccer
{
  public class Particle
  {
    Texture2D _texture;
    Vector2 _position, _velocity;
    float _textureScale;
    Color _color;
    Color _currColor;
    float TTL;
    float _textureAngle;
    float _spinVelocity;
    bool _fadingEffect;
    bool _slowingEffect;
    bool _scalingEffect;
    float InitialTTL;
    bool _applyAngleOfTravel;
    private float _scalingEffectFactor;
    public bool SafeToRemove
    {
      get
      {
        return TTL <= 0;
      }
    }

    public Particle(Texture2D texture, Vector2 pos, Vector2 velocity, float spinVelocity, float scale, float ttl, Color color, bool fadingEffect, bool slowingEffect, bool scalingEffect, bool applyAngleOfTravel = true, float scalingEffectFactor = 0)
    {
      _applyAngleOfTravel = applyAngleOfTravel;
      _scalingEffectFactor = scalingEffectFactor;
      _textureAngle = 0;
      _texture = texture;
      _position = pos;
      _velocity = velocity;
      _spinVelocity = spinVelocity;
      _textureScale = scale;
      TTL = ttl;
      InitialTTL = ttl;
      _color = color;
      _currColor = _color;
      _fadingEffect = fadingEffect;
      _slowingEffect = slowingEffect;
      _scalingEffect = scalingEffect;
    }

    public void Update(GameTime gameTime)
    {
      // Elapsed time measured in 60ths of a second, so velocity, TTL and the effect rates are all
      // per frame at 60 fps.
      var seconds = (float)gameTime.ElapsedGameTime.TotalSeconds * 60;
      TTL -= seconds;
      _position += _velocity * seconds;
      if (_slowingEffect)
        _velocity -= _velocity * 0.07f * seconds;

      if (_scalingEffect)
      {
        // A nonzero factor changes scale linearly per frame; otherwise scale shrinks 7% per frame.
        if (_scalingEffectFactor != 0)
          _textureScale += _scalingEffectFactor * seconds;
        else
          _textureScale -= _textureScale * 0.07f * seconds;
      }

      if (_fadingEffect)
        _currColor = _color * (TTL / InitialTTL);
      if (_velocity.X != 0 && _applyAngleOfTravel)
        _textureAngle = (float)Math.Atan(_velocity.Y / _velocity.X);
      else
        _textureAngle = MathHelper.ToRadians(0);
    }
    
    public void Draw(SpriteBatch spriteBatch)
    {
      var sourceR = new Rectangle (0, 0, _texture.Width, _texture.Height);
      var rotOrigin = new Vector2 (_texture.Width / 2, _texture.Height / 2);
      // A centered origin makes rotation and scale act about the particle's position.
      spriteBatch.Draw (_texture, _position, sourceR, _currColor, _textureAngle, rotOrigin, _textureScale, SpriteEffects.None, 0.1f);
    }
  }
}
