/*
 * Shows the title screen: two title words over animated backgrounds, above a blue menu of Play,
 * Options, Credits and Exit. Callers read or set the selection through SelectedIndex. The
 * constructor loads all content, Update advances the backgrounds and title letters, and Draw
 * paints the backgrounds and titles before calling base.Draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Soccer.ScreenManagement
{
    class StartScreen : GameScreen
    {
        MenuComponent menuComponent;

        BackgroundGalaxy _backgroundGalaxy;
        BackgroundDebris _backgroundDebris;

        Letters2 _letters;

        public int SelectedIndex
        {
            get { return menuComponent.SelectedIndex; }
            set { menuComponent.SelectedIndex = value; }
        }

        public StartScreen(Game game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            string[] menu = { "Play", "Options", "Credits", "Exit" };
            // The offset of +70 lowers the panel 70 pixels below the screen centre, the opposite
            // of the -70 used by OptionsScreen.
            menuComponent = new MenuComponent(game, spriteBatch, menu, 2.8f, "blue", "menu", 70);
            Components.Add(menuComponent);
            _backgroundGalaxy = new BackgroundGalaxy(0.2f, "layer0", false);
            _backgroundGalaxy.LoadContent(game.Content);
            _backgroundDebris = new BackgroundDebris();
            _backgroundDebris.LoadContent(game.Content);
            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0, (160f / 230f), true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            _letters.LoadContent(game.Content);
        }

        public override void Update(GameTime gameTime)
        {
            _backgroundGalaxy.Update(gameTime);
            _backgroundDebris.Update(gameTime);
            _letters.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            Vector2 screenCenter = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);

            _backgroundGalaxy.Draw(spriteBatch);
            _backgroundDebris.Draw(spriteBatch);

            // h starts at 70, and each `h += 120` is applied before its value is used, so the two
            // words land at Y 190 and 310.
            int h = 10 + 60;
            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, h += 120), "String", true);
            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, h += 120), "Soccer", true);


            base.Draw(gameTime);
        }
    }
}
