/*
 * Base for screens: a drawable component that keeps its own list of child components and updates
 * and draws them itself inside its Update and Draw. Show and Hide switch the screen's Enabled and
 * Visible flags together with those of every child in one call, so a screen and its contents
 * change state as a unit. Subclasses that override Update or Draw must still call the base
 * version, or their children stop updating or drawing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer.ScreenManagement
{
   public abstract class GameScreen : DrawableGameComponent
   {
      protected Game game;
      protected SpriteBatch spriteBatch;
      List<GameComponent> components = new List<GameComponent>();
      public List<GameComponent> Components { get { return components; } }

      public GameScreen(Game game, SpriteBatch spriteBatch)
         : base(game)
      {
         this.game = game;
         this.spriteBatch = spriteBatch;
      }

      public override void Initialize()
      {
         base.Initialize();
      }

      public override void Update(GameTime gameTime)
      {
         base.Update(gameTime);
         // Children update in list order and are skipped while disabled; adding to or removing
         // from Components inside a child's Update throws, because the list is being enumerated.
         foreach (GameComponent component in components) if (component.Enabled) component.Update(gameTime);
      }

      public override void Draw(GameTime gameTime)
      {
         base.Draw(gameTime);
         // Plain GameComponents are never drawn here; only drawable children that are currently
         // visible get a Draw call.
         foreach (GameComponent component in components)
            if (component is DrawableGameComponent && ((DrawableGameComponent)component).Visible) ((DrawableGameComponent)component).Draw(gameTime);
      }

      public virtual void Show()
      {
         Visible = true;
         Enabled = true;
         foreach (GameComponent component in components)
         {
            component.Enabled = true;
            if (component is DrawableGameComponent) ((DrawableGameComponent)component).Visible = true;
         }
      }

      public virtual void Hide()
      {
         Visible = false;
         Enabled = false;
         foreach (GameComponent component in components)
         {
            component.Enabled = false;
            if (component is DrawableGameComponent) ((DrawableGameComponent)component).Visible = false;
         }
      }
   }
}
