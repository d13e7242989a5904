/*
 * Shows the options menu over animated backgrounds with an "Options" title. The menu has five
 * items: resolution, fullscreen, music and SFX volume as ten-step bars, and Back. The labels are
 * built from the live Resolution, MediaPlayer.Volume and SoundEffect.MasterVolume values in the
 * constructor and rebuilt on every Update, so a setting changed anywhere shows on the next frame.
 * Callers read and set the selection through SelectedIndex, which forwards to the MenuComponent.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Soccer.ScreenManagement
{
    class OptionsScreen : GameScreen
    {
        MenuComponent menuComponent;

        BackgroundGalaxy _backgroundGalaxy;
        BackgroundDebris _backgroundDebris;

        Letters2 _letters;

        /// <summary>
        /// Writes into the menu's live array at the current index. Update overwrites items 0–3 on
        /// every frame, so text set here lasts only on item 4 ("Back").
        /// </summary>
        public void SetSelectedIndexItemText(string str)
        {
            menuComponent._menuItems[SelectedIndex] = str;
        }

        public int SelectedIndex {
            get { return menuComponent.SelectedIndex; }
            set { menuComponent.SelectedIndex = value; }
        }

        public OptionsScreen(Game game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            // Each volume becomes '*' for every tenth and '|' for the rest, which MenuComponent
            // draws as filled and shadow squares. For example, a volume of 0.7 gives 7 stars and 3
            // bars.
            string[] menu = { "Resolution: " + Resolution.Width + "x" + Resolution.Height
                                , "Fullscreen: " + (Resolution.IsFullScreen == true ? "On" : "Off")
                                , "Music:" + new string('*',(int)(Math.Round(MediaPlayer.Volume*10)))+ new string('|',(int)(Math.Round(10-MediaPlayer.Volume*10)))
                                , "SFX:" + new string('*',(int)(Math.Round(SoundEffect.MasterVolume*10)))+ new string('|',(int)(Math.Round(10-SoundEffect.MasterVolume*10)))
                                ,"Back" };
            // The vertical offset of -70 raises the panel 70 pixels above the screen centre.
            menuComponent = new MenuComponent(game, spriteBatch, menu, 2.8f, "red", "options", -70);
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
            //update options dynamically

            menuComponent._menuItems[0] = "Resolution: " + Resolution.Width + "x" + Resolution.Height;
            // Indices 0–3 must stay in the same order as the array built in the constructor.
            menuComponent._menuItems[1] = "Fullscreen: " + (Resolution.IsFullScreen == true ? "On" : "Off");
            menuComponent._menuItems[2] = "Music:" + new string('*', (int)(Math.Round(MediaPlayer.Volume * 10))) + new string('|', (int)(Math.Round(10 - MediaPlayer.Volume * 10)));
            menuComponent._menuItems[3] = "SFX:" + new string('*', (int)(Math.Round(SoundEffect.MasterVolume * 10))) + new string('|', (int)(Math.Round(10 - SoundEffect.MasterVolume * 10)));

            _backgroundGalaxy.Update(gameTime);
            _backgroundDebris.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            Vector2 screenCenter = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);

            _backgroundGalaxy.Draw(spriteBatch);
            _backgroundDebris.Draw(spriteBatch);
            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, 180), "Options", true);

            base.Draw(gameTime);
        }
    }
}
