/*
 * Shows the saved high scores as a locked menu over animated background layers, with a two-line
 * heading. The constructor turns each high score into a row and appends a Back row. Update
 * advances both backgrounds before the base screen's update. SelectedIndex and
 * SetSelectedIndexItemText reach through to the menu component's selection and item array.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.GameManagement;
using Soccer.Helpers;

namespace Soccer.ScreenManagement
{
    class ScoresScreen : GameScreen
    {
        private MenuComponent3 menuComponent;
        private BackgroundGalaxy _backgroundGalaxy;
        private BackgroundDebris _backgroundDebris;
        private Letters2 _letters;


        /// <summary>
        /// Overwrites the row text at the current selection in the component's array.
        /// </summary>
        public void SetSelectedIndexItemText(string str)
        {
            menuComponent._menuItems[SelectedIndex] = str;
        }

        public int SelectedIndex
        {
            get
            {
                return menuComponent.SelectedIndex;
            }
            set
            {
                menuComponent.SelectedIndex = value;
            }
        }

        public ScoresScreen(Game game, SpriteBatch spriteBatch, GameSave gameSave)
            :base(game, spriteBatch)
        {
            List<string> menuItems = new List<string>();
            for (int i = 0; i < gameSave.HighScores.Length; i++ )
            {
                // Builds rows as name, empty level and score, e.g. "level 0||1200" when
                // HighScores[0] is 1200. The Back row leaves both trailing fields empty.
                menuItems.Add("level " + i + "||" + gameSave.HighScores[i]);
            }
            menuItems.Add("Back||");

            menuComponent = new MenuComponent3(game, spriteBatch, menuItems.ToArray(), 2.5f, "green", "scores", -30, true, 1, false, 0.5f);
            Components.Add(menuComponent);

            _backgroundGalaxy = new BackgroundGalaxy(.2f, "layer0", false);
            _backgroundGalaxy.LoadContent(game.Content);

            _backgroundDebris = new BackgroundDebris();
            _backgroundDebris.LoadContent(game.Content);

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0, (1080f / 1080f) - 0.3043478f, true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            _letters.LoadContent(game.Content);
        }

        public override void Update(GameTime gameTime)
        {
            _backgroundGalaxy.Update(gameTime);
            _backgroundDebris.Update(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 center = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);

            _backgroundGalaxy.Draw(spriteBatch);
            _backgroundDebris.Draw(spriteBatch);

            // For a 1080-high virtual screen, "High" lands at 540 - 400 + 20 = 160 and "Scores"
            // 120 px lower at 280.
            _letters.Draw(spriteBatch, new Vector2(center.X, Resolution.VirtualHeight / 2 - Resolution.VirtualHeight / 2.7f + 20), "High", true);
            _letters.Draw(spriteBatch, new Vector2(center.X, Resolution.VirtualHeight / 2 - Resolution.VirtualHeight / 2.7f + 120 + 20), "Scores", true);

            base.Draw(gameTime);
        }
    }
}
