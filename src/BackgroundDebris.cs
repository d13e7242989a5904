/*
 * Scatters a fixed set of debris objects at random points across the virtual screen, then forwards
 * each frame's update and draw to every one of them. LoadContent creates the list, so it must run
 * before Update or Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;
using System.Collections.Generic;

namespace Soccer
{
  public class BackgroundDebris
  {
    DrawableObject obj;
    private List<DrawableObject> objs;
    /// <summary>
    /// Compared against an int loop counter, so 15 objects are made on each LoadContent.
    /// </summary>
    float totalObjects = 15;

    public BackgroundDebris()
    {

    }

    public void LoadContent(ContentManager Content)
    {
      objs = new List<DrawableObject>();
      for (int i = 0; i < totalObjects; i++)
      {
        // X and Y are each drawn uniformly from zero up to the virtual width or height. The same
        // random source is handed to the object.
        obj = new DrawableObject(new Vector2((float)(0 + (MathHelperExt.Rand.NextDouble() * Resolution.VirtualWidth)), (float)(0 + (MathHelperExt.Rand.NextDouble() * Resolution.VirtualHeight))), MathHelperExt.Rand);
        obj.LoadContent(Content);
        objs.Add(obj);
      }
    }

    public void Update(GameTime gameTime)
    {
      foreach (var o in objs)
        o.Update(gameTime);     
    }

    public void Draw(SpriteBatch spriteBatch)
    {
      foreach (var o in objs)
        o.Draw(spriteBatch);
    }
  }
}
