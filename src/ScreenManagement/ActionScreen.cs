/*
 * Draws one texture stretched into a fixed 50 by 50 rectangle at the top-left of the screen and
 * ends the game while Escape is held; the base screen still updates and draws any child
 * components.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Soccer.ScreenManagement
{
   class ActionScreen : GameScreen
   {
      KeyboardState keyboardState;
      Texture2D image;
      Rectangle imageRectangle;

      public ActionScreen(Game game, SpriteBatch spriteBatch, Texture2D image)
         : base(game, spriteBatch)
      {
         this.image = image; 
         imageRectangle = new Rectangle(0, 0, 50, 50);
      }

      public override void Update(GameTime gameTime)
      {
         base.Update(gameTime);
         keyboardState = Keyboard.GetState();
         // The key state is read fresh on each update, so Escape exits on the first update that
         // sees it down.
         if (keyboardState.IsKeyDown(Keys.Escape)) game.Exit();
      }

      public override void Draw(GameTime gameTime)
      {
         spriteBatch.Draw(image, imageRectangle, Color.White);
         base.Draw(gameTime);
      }
   }
}
