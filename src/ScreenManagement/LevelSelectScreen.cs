/*
 * Shows a horizontally scrolling row of level planets under a two-item menu (play, showing the
 * stored high score, and back), reading the selected level, the unlocked count and the high scores
 * from a save. The caller must drive the Update overload that takes the save: the plain Update
 * override is empty, so without the overload the scroll, menu text, backgrounds and child menu
 * stay frozen. Each update eases the scroll offset toward the selected level, and each draw fades
 * planets past the unlocked count and shows arrows on the sides that have further levels. All
 * fonts and textures are loaded in the constructor through game.Content.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Soccer.GameManagement;
using Soccer.ScreenManagement;

namespace Soccer.ScreenManagement
{
    #region Level Select Screen

    class LevelSelectScreen : GameScreen
    {
        MenuComponent3 menuComponent;
        BackgroundGalaxy _backgroundGalaxy;
        BackgroundDebris _backgroundDebris;
        Letters2 _letters;
        Letters2 _scoreText;
        Texture2D planetTexture;
        Texture2D arrowTexture;
        Texture2D backDropTexture;
        List<Texture2D> planetTextures = new List<Texture2D>();
        String[] planets = {"Noinus","Ploventora","Cebruphus","Oyclite","Madrotura" };
        /// <summary>
        /// Horizontal spacing in virtual pixels between planet centres; level n sits at n * 900 and
        /// scrollOffset is subtracted, so the level whose position equals scrollOffset lands at
        /// screen centre.
        /// </summary>
        int separatorDistance = 900;
        /// <summary>
        /// The constructor overwrites this with SelectedLevel * separatorDistance, so the screen
        /// opens already centred on the saved level with no initial scroll.
        /// </summary>
        float scrollOffset=600;
        protected virtual Randomizer Randomizer { get; set; }

        /// <summary>
        /// Item 0 is rebuilt on every save-aware update, so text set on it here lasts only until
        /// the next one.
        /// </summary>
        public void SetSelectedIndexItemText(String str) { menuComponent._menuItems[SelectedIndex] = str; }
        public int SelectedIndex { get { return menuComponent.SelectedIndex; } set { menuComponent.SelectedIndex = value; } }
        private int SelectedLevel = 0;
        private int unlockedLevels = 1;
        /// <summary>
        /// Index of the last level, one less than the number of high-score entries; the right arrow
        /// shows only while SelectedLevel is below it.
        /// </summary>
        private int maxLevels = 1;
        private int highscore = 0;
        public LevelSelectScreen(Game game, SpriteBatch spriteBatch, GameSave gameSave)
            : base(game, spriteBatch)
        {
            SelectedLevel = gameSave.LevelSelected;
            unlockedLevels = gameSave.LevelsUnlocked;
            // For example 3 high-score entries give maxLevels 2, so levels 0 to 2 can show a right
            // arrow.
            maxLevels = gameSave.HighScores.Length - 1;
            scrollOffset = SelectedLevel * separatorDistance;
            Randomizer = new Randomizer(false);
            // Negative selection shows 0, an in-range one shows its stored entry, and one past the
            // array shows 1; with 3 entries and LevelSelected 5 the menu reads Highscore:1.
            highscore = (gameSave.LevelSelected < gameSave.HighScores.Length) ? ((gameSave.LevelSelected < 0) ? 0 : gameSave.HighScores[gameSave.LevelSelected]) : 1;
            String title = String.Format("Level {0}", (SelectedLevel + 1));
            // Argument 0 is an empty string that the format never references, so only the score is
            // inserted; this first item reads Play until the first save-aware update rewrites it
            // as Begin.
            String[] Menu = { String.Format("Play|Highscore:{1}|", "", highscore), "Back||" };
            menuComponent = new MenuComponent3(game, spriteBatch, Menu, 2.5f, "red", title, 260, false, 1, true, 0.6f);
            Components.Add(menuComponent);


            _backgroundGalaxy = new BackgroundGalaxy(0.2f, "layer0", false);
            _backgroundGalaxy.LoadContent(game.Content);

            _backgroundDebris = new BackgroundDebris();
            _backgroundDebris.LoadContent(game.Content);

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0, 0.6956522f, true, true,
                "ABCDEFGHIJKLMNOPQRSTUVWXYZ"
            );
            _letters.LoadContent(game.Content);
            _scoreText = new Letters2("KenVector-Future-Thin-45", new Color(255, 255, 255) * 0.8f, 0.7f, 0.5f, false, true,
                    null
                );
            _scoreText.LoadContent(game.Content);
            planetTexture = game.Content.Load<Texture2D>("all-assets/game/planet1");
            arrowTexture = game.Content.Load<Texture2D>("all-assets/game/arrowLeft");
            backDropTexture = game.Content.Load<Texture2D>("all-assets/levels/backDrop");
            planetTextures.Add(game.Content.Load<Texture2D>("all-assets/levels/level0"));
            planetTextures.Add(game.Content.Load<Texture2D>("all-assets/levels/level1"));
            planetTextures.Add(game.Content.Load<Texture2D>("all-assets/levels/level2"));
        }
        /// <summary>
        /// Per-frame logic; the save is read again on every call, so unlocks and selection changes
        /// made elsewhere show up on the next call.
        /// </summary>
        public virtual void Update(GameTime gameTime, GameSave gameSave)
        {
            unlockedLevels = gameSave.LevelsUnlocked;
            // The target here uses SelectedLevel from the previous call, since it is refreshed
            // from the save further down, so a new selection starts scrolling one update later.
            if (scrollOffset < SelectedLevel * separatorDistance)
            {
                float difference = Math.Abs(scrollOffset - SelectedLevel * separatorDistance);
                // Moves 20 percent of the remaining gap per 1/60 second: from 0 toward 900 at 60
                // fps the offset goes 180, then 324, closing in without quite reaching the target.
                scrollOffset += 0.2f * difference * (float)gameTime.ElapsedGameTime.TotalSeconds * 60;
            }
            // Checked against the value the first branch may just have changed, so a long frame
            // that overshoots is pulled back within the same update.
            if (scrollOffset > SelectedLevel * separatorDistance)
            {
                float difference = Math.Abs(scrollOffset - SelectedLevel * separatorDistance);
                scrollOffset -= 0.2f * difference * (float)gameTime.ElapsedGameTime.TotalSeconds * 60;
            }
            // Clamps the saved selection: negative becomes 0 and anything past the high-score
            // array becomes its last index, so LevelSelected 7 with 3 entries selects 2.
            SelectedLevel = (gameSave.LevelSelected < gameSave.HighScores.Length) ? ((gameSave.LevelSelected < 0) ? 0 : gameSave.LevelSelected) : (gameSave.HighScores.Length - 1);
            Randomizer.Update(gameTime);
            // Same rule as in the constructor, which reads from the unclamped save value; a
            // selection past the array shows 1 while SelectedLevel is clamped to the last level.
            highscore = (gameSave.LevelSelected < gameSave.HighScores.Length) ? ((gameSave.LevelSelected < 0) ? 0 : gameSave.HighScores[gameSave.LevelSelected]) : 1;
            // SelectedLevel is passed as argument 0 but the format only uses argument 1, the high
            // score.
            menuComponent._menuItems[0] = String.Format("Begin|Highscore:{1}|", SelectedLevel, highscore);
            
            _backgroundGalaxy.Update(gameTime);
            _backgroundDebris.Update(gameTime);
            base.Update(gameTime);
        }
        /// <summary>
        /// Left empty so the parameterless call does nothing; all per-frame work, including
        /// updating the menu through base.Update, is in the overload.
        /// </summary>
        public override void Update(GameTime gameTime) { }
        public override void Draw(GameTime gameTime)
        {
            // Centre is raised 30 pixels so the planets sit above the screen's true middle.
            Vector2 screenCenter = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2 - 30);

            _backgroundGalaxy.Draw(spriteBatch);

            _backgroundDebris.Draw(spriteBatch);
            int offsetY = 120;
            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, offsetY),
                    "Select Level", true, false, null, 1f
                );
            // Rebuilt on every draw so the title follows SelectedLevel after each clamp and
            // selection change.
            String title = String.Format("Level {0}", (SelectedLevel + 1));
            menuComponent.MenuTitleText = title;


            // Iterates the three loaded planet textures, not maxLevels; with scrollOffset settled
            // at 900, planet 1 is centred and planet 0 sits 900 pixels left of it.
            for (int i = 0; i < planetTextures.Count; i++)
            {
                Color c = Color.White;
                // unlockedLevels is a count, so with 1 unlocked only index 0 keeps full colour and
                // the rest are drawn with the colour scaled by 0.3.
                if (i >= unlockedLevels)
                {
                    c = Color.White*0.3f;
                }
                spriteBatch.Draw(backDropTexture, new Vector2(screenCenter.X + i * separatorDistance-scrollOffset, screenCenter.Y), null, null,
                                 new Vector2(backDropTexture.Width / 2, backDropTexture.Height / 2), 0f,
                                 new Vector2(1f, 1f) * (1.2f + Randomizer.GetOscillation(2f, 0.025f)) * 0.85f, c,
                                 SpriteEffects.None, 0f
                             );
                spriteBatch.Draw(planetTextures[i], new Vector2(screenCenter.X + i * separatorDistance - scrollOffset, screenCenter.Y), null, null,
                new Vector2(planetTextures[i].Width / 2, planetTextures[i].Height / 2), 0f,
                new Vector2(1f, 1f) * (1.2f + Randomizer.GetOscillation(2f, 0.01f)) * 0.583f, c,
                SpriteEffects.None, 0f
            );
            }
            // The left arrow sits 400 pixels left of centre, shown only when a lower level exists,
            // and is shifted by GetOscillation2.
            if (SelectedLevel>0)
            {
                spriteBatch.Draw(arrowTexture, new Vector2(screenCenter.X - 400 - Randomizer.GetOscillation2(2f,5), screenCenter.Y), null, null,
                                    new Vector2(arrowTexture.Width / 2, arrowTexture.Height / 2), 0f,
                                    new Vector2(1f, 1f), null,
                                    SpriteEffects.None, 0f
                                );
            }
            if (SelectedLevel < maxLevels)
            {
                // Same left-pointing texture flipped horizontally, mirrored 400 pixels to the
                // right of centre.
                spriteBatch.Draw(arrowTexture, new Vector2(screenCenter.X + 400 + Randomizer.GetOscillation2(2f, 5),screenCenter.Y), null, null,
                                    new Vector2(arrowTexture.Width / 2, arrowTexture.Height / 2), 0f,
                                    new Vector2(1f, 1f), null,
                                    SpriteEffects.FlipHorizontally, 0f
                                );
            }
            
            // Child components, including the menu, are drawn after the planets and arrows.
            base.Draw(gameTime);
        }
    }
    #endregion
}
