/*
 * Shows the credits screen: a MenuComponent4 built from '|'-separated entries, two background
 * layers and a "Credits" heading drawn at center X, Y 160. Update advances both backgrounds before
 * base.Update. Draw issues the backgrounds and heading before base.Draw, so anything base.Draw
 * renders comes later in call order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer.ScreenManagement
{
    class CreditsScreen:GameScreen
    {
        MenuComponent4 menuComponent;
        BackgroundGalaxy _backgroundGalaxy;
        private BackgroundDebris _backgroundDebris;
        Letters2 _letters;
        /// <summary>
        /// Writes straight into the menu's item array at the current SelectedIndex. Every entry the
        /// constructor supplies has three '|'-separated fields, some of them empty.
        /// </summary>
        public void SetSelectedIndexItemText(string str)
        {
            menuComponent._menuItems[SelectedIndex] = str;
        }
        /// <summary>
        /// Both get and set pass through to the menu component, so any range checking happens
        /// there.
        /// </summary>
        public int SelectedIndex
        {
            get { return menuComponent.SelectedIndex; }
            set { menuComponent.SelectedIndex = value; }
        }
        public CreditsScreen(Microsoft.Xna.Framework.Game game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            // Each entry is split on '|' into three fields. The Attributions and Back entries
            // leave the second and third fields empty.
            string[] menuItems = new string[] { "Developer|Alex Sample|www.developer.example", "Attributions:||", "Art|Jordan Example|www.art.example", "Music|Casey Example|www.music.example", "Back||" };
            menuComponent = new MenuComponent4(game, spriteBatch, menuItems, 2.5f, "yellow", "credits", -150);
            Components.Add(menuComponent);
            _backgroundGalaxy = new BackgroundGalaxy(0.2f, "layer0", false);
            _backgroundGalaxy.LoadContent(game.Content);
            _backgroundDebris = new BackgroundDebris();
            _backgroundDebris.LoadContent(game.Content);

            _letters = new Letters2("TappyPlane-Yellow",
           Color.White, 0, .96f / 1.38f, true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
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
            Vector2 screenCenter = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);
            _backgroundGalaxy.Draw(spriteBatch);
            _backgroundDebris.Draw(spriteBatch);
            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, 160), "Credits", true, false);
            base.Draw(gameTime);
        }
    }
}
