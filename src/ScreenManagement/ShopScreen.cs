/*
 * Lists ten upgrade rows plus Continue and Back, and shows the save's coin count in the top-left
 * corner. Each upgrade row is built from one save field and the matching ShopPrices array: the
 * owned level, the array's length as the maximum, and the price found at the owned level as the
 * next cost. As on the level select screen, the caller must drive the Update overload that takes
 * the save, because the plain Update override is empty; that overload rebuilds rows 0 to 9 from
 * the save on every call, so purchases made elsewhere appear on the next update. Rows 10 and 11
 * keep their fixed text, and drawing layers the backgrounds, the Shop heading and the coin counter
 * before the menu.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Soccer.GameManagement;
using Soccer.ScreenManagement;

namespace Soccer.ScreenManagement
{
    #region ShopScreen

    class ShopScreen : GameScreen
    {
        MenuComponent3 menuComponent;
        BackgroundGalaxy _backgroundGalaxy;
        BackgroundDebris _backgroundDebris;
        Letters2 _letters;
        Letters2 _scoreText;
        Texture2D coinTexture;
        public void SetSelectedIndexItemText(String str) { menuComponent._menuItems[SelectedIndex] = str; }
        public int SelectedIndex { get { return menuComponent.SelectedIndex; } set { menuComponent.SelectedIndex = value; } }
        /// <summary>
        /// Cached copy of gameSave.Coins, refreshed on each save-aware update and read only by
        /// Draw.
        /// </summary>
        private int coins = 0;
        public ShopScreen(Game game, SpriteBatch spriteBatch, GameSave gameSave)
            : base(game, spriteBatch)
        {
            coins = gameSave.Coins;
            // Each row is name|owned/max|next price; with WeaponLevel 2 and five prices it shows
            // 2/5 and the price at index 2, and once the level equals the array length, such as
            // 5/5, the price column is empty. Row order fixes indices 0 to 9, which Update
            // rewrites by position, so reordering here must be mirrored there.
            String[] Menu = {
                String.Format("Weapon upgrade|{0}/{1}|{2}", gameSave.WeaponLevel,ShopPrices.WeaponLevel.Length,((gameSave.WeaponLevel<ShopPrices.WeaponLevel.Length)?ShopPrices.WeaponLevel[gameSave.WeaponLevel].ToString():"")),
                String.Format("Weapon speed|{0}/{1}|{2}", gameSave.WeaponSpeedLevel,ShopPrices.WeaponSpeedLevel.Length,((gameSave.WeaponSpeedLevel<ShopPrices.WeaponSpeedLevel.Length)?ShopPrices.WeaponSpeedLevel[gameSave.WeaponSpeedLevel].ToString():"")),
                String.Format("Slowmo bar|{0}/{1}|{2}", gameSave.SlowmoBarLevel,ShopPrices.SlowmoBarLevel.Length,((gameSave.SlowmoBarLevel<ShopPrices.SlowmoBarLevel.Length)?ShopPrices.SlowmoBarLevel[gameSave.SlowmoBarLevel].ToString():"")),
                String.Format("Slowmo speed|{0}/{1}|{2}", gameSave.SlowmoSpeedLevel,ShopPrices.SlowmoSpeedLevel.Length,((gameSave.SlowmoSpeedLevel<ShopPrices.SlowmoSpeedLevel.Length)?ShopPrices.SlowmoSpeedLevel[gameSave.SlowmoSpeedLevel].ToString():"")),
                String.Format("Movement speed|{0}/{1}|{2}", gameSave.MovementSpeedLevel,ShopPrices.MovementSpeedLevel.Length,((gameSave.MovementSpeedLevel<ShopPrices.MovementSpeedLevel.Length)?ShopPrices.MovementSpeedLevel[gameSave.MovementSpeedLevel].ToString():"")),
                String.Format("Droprate|{0}/{1}|{2}", gameSave.DroprateLevel,ShopPrices.DroprateLevel.Length,((gameSave.DroprateLevel<ShopPrices.DroprateLevel.Length)?ShopPrices.DroprateLevel[gameSave.DroprateLevel].ToString():"")),
                String.Format("Coin Magnet|{0}/{1}|{2}", gameSave.CoinMagnetLevel,ShopPrices.CoinMagnetLevel.Length,((gameSave.CoinMagnetLevel<ShopPrices.CoinMagnetLevel.Length)?ShopPrices.CoinMagnetLevel[gameSave.CoinMagnetLevel].ToString():"")),
                String.Format("Shield|{0}/{1}|{2}", gameSave.Shield,ShopPrices.Shield.Length,((gameSave.Shield<ShopPrices.Shield.Length)?ShopPrices.Shield[gameSave.Shield].ToString():"")),
                String.Format("Starting Lives|{0}/{1}|{2}", gameSave.Lives,ShopPrices.Lives.Length,((gameSave.Lives<ShopPrices.Lives.Length)?ShopPrices.Lives[gameSave.Lives].ToString():"")),
                String.Format("Super Bomb|{0}/{1}|{2}", gameSave.SuperBombs,ShopPrices.SuperBombs.Length,((gameSave.SuperBombs<ShopPrices.SuperBombs.Length)?ShopPrices.SuperBombs[gameSave.SuperBombs].ToString():"")),
                "Continue||",
                "Back||"
            };
            // Twelve items are passed here, and the Continue and Back rows at 10 and 11 are never
            // rewritten afterwards.
            menuComponent = new MenuComponent3(game, spriteBatch, Menu, 2.5f, "green", "shop", -160,false,2,false, 0.35f);
            Components.Add(menuComponent);


            _backgroundGalaxy = new BackgroundGalaxy(0.2f, "layer0", false);
            _backgroundGalaxy.LoadContent(game.Content);

            _backgroundDebris = new BackgroundDebris();
            _backgroundDebris.LoadContent(game.Content);

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0,0.6956522f, true, true,
                "ABCDEFGHIJKLMNOPQRSTUVWXYZ"
            );
            _letters.LoadContent(game.Content);


            // The coin counter's font carries only digits, comma, period and X as its character
            // set.
            _scoreText = new Letters2("KenVector-Space", Color.White,0.3f,1f, false, false,
                    "1234567890,.X"
                );
            _scoreText.LoadContent(game.Content);
            coinTexture = game.Content.Load<Texture2D>("all-assets/game/coin");
        }
        /// <summary>
        /// Reads the save again on every call, so coin totals and upgrade levels changed elsewhere,
        /// for example by a purchase, are reflected here on the next call.
        /// </summary>
        public virtual void Update(GameTime gameTime, GameSave gameSave)
        {
            // Only this cached count feeds the coin counter; Draw never reads the save directly.
            coins = gameSave.Coins;
            // Rows are rebuilt with the same formulas as in the constructor, one save field and
            // one price array per index, so the row texts always match the save as of the last
            // call.
            menuComponent._menuItems[0] = String.Format("Weapon upgrade|{0}/{1}|{2}", gameSave.WeaponLevel, ShopPrices.WeaponLevel.Length, ((gameSave.WeaponLevel < ShopPrices.WeaponLevel.Length) ? ShopPrices.WeaponLevel[gameSave.WeaponLevel].ToString() : ""));
            menuComponent._menuItems[1] = String.Format("Weapon speed|{0}/{1}|{2}", gameSave.WeaponSpeedLevel, ShopPrices.WeaponSpeedLevel.Length, ((gameSave.WeaponSpeedLevel < ShopPrices.WeaponSpeedLevel.Length) ? ShopPrices.WeaponSpeedLevel[gameSave.WeaponSpeedLevel].ToString() : ""));
            menuComponent._menuItems[2] = String.Format("Slowmo bar|{0}/{1}|{2}", gameSave.SlowmoBarLevel, ShopPrices.SlowmoBarLevel.Length, ((gameSave.SlowmoBarLevel < ShopPrices.SlowmoBarLevel.Length) ? ShopPrices.SlowmoBarLevel[gameSave.SlowmoBarLevel].ToString() : ""));
            menuComponent._menuItems[3] = String.Format("Slowmo speed|{0}/{1}|{2}", gameSave.SlowmoSpeedLevel, ShopPrices.SlowmoSpeedLevel.Length, ((gameSave.SlowmoSpeedLevel < ShopPrices.SlowmoSpeedLevel.Length) ? ShopPrices.SlowmoSpeedLevel[gameSave.SlowmoSpeedLevel].ToString() : ""));
            menuComponent._menuItems[4] = String.Format("Movement speed|{0}/{1}|{2}", gameSave.MovementSpeedLevel, ShopPrices.MovementSpeedLevel.Length, ((gameSave.MovementSpeedLevel < ShopPrices.MovementSpeedLevel.Length) ? ShopPrices.MovementSpeedLevel[gameSave.MovementSpeedLevel].ToString() : ""));
            menuComponent._menuItems[5] = String.Format("Droprate|{0}/{1}|{2}", gameSave.DroprateLevel, ShopPrices.DroprateLevel.Length, ((gameSave.DroprateLevel < ShopPrices.DroprateLevel.Length) ? ShopPrices.DroprateLevel[gameSave.DroprateLevel].ToString() : ""));
            menuComponent._menuItems[6] = String.Format("Coin Magnet|{0}/{1}|{2}", gameSave.CoinMagnetLevel, ShopPrices.CoinMagnetLevel.Length, ((gameSave.CoinMagnetLevel < ShopPrices.CoinMagnetLevel.Length) ? ShopPrices.CoinMagnetLevel[gameSave.CoinMagnetLevel].ToString() : ""));
            menuComponent._menuItems[7] = String.Format("Shield|{0}/{1}|{2}", gameSave.Shield, ShopPrices.Shield.Length, ((gameSave.Shield < ShopPrices.Shield.Length) ? ShopPrices.Shield[gameSave.Shield].ToString() : ""));
            menuComponent._menuItems[8] = String.Format("Starting Lives|{0}/{1}|{2}", gameSave.Lives, ShopPrices.Lives.Length, ((gameSave.Lives < ShopPrices.Lives.Length) ? ShopPrices.Lives[gameSave.Lives].ToString() : ""));
            // Index 9 is the last upgrade row; indices 10 and 11 (Continue and Back) are left as
            // built in the constructor.
            menuComponent._menuItems[9] = String.Format("Super Bomb|{0}/{1}|{2}", gameSave.SuperBombs, ShopPrices.SuperBombs.Length, ((gameSave.SuperBombs < ShopPrices.SuperBombs.Length) ? ShopPrices.SuperBombs[gameSave.SuperBombs].ToString() : ""));
            _backgroundGalaxy.Update(gameTime);
            _backgroundDebris.Update(gameTime);
            // base.Update runs last, so the menu component updates after its rows have already
            // been refreshed for this frame.
            base.Update(gameTime);
        }
        /// <summary>
        /// Left empty so the parameterless call does nothing; all per-frame work is in the overload
        /// above.
        /// </summary>
        public override void Update(GameTime gameTime) { }
        public override void Draw(GameTime gameTime)
        {
            // Unlike the level select screen, this centre is not raised.
            Vector2 screenCenter = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);

            _backgroundGalaxy.Draw(spriteBatch);

            _backgroundDebris.Draw(spriteBatch);

            _letters.Draw(spriteBatch, new Vector2(screenCenter.X, 160),
                    "Shop", true, false, null, 1f
                );

            // The coin count is written at (60, 30) as a lowercase x followed by the number, for
            // example x250.
            _scoreText.Draw(spriteBatch, new Vector2(60, 30), "x" + coins, false, false, null, 1.1f);
            // The coin is centred at x = 60 - width/2 and scaled by 0.7, so its right edge lands
            // at 60 - 0.15 * width; a 40-pixel coin spans 26 to 54, ending just before the text.
            spriteBatch.Draw(coinTexture, new Vector2(60 - coinTexture.Width / 2, 30), null, null, new Vector2(coinTexture.Width / 2, coinTexture.Height / 2), 0f, new Vector2(0.7f, 0.7f), null, SpriteEffects.None, 0f);

            // The menu and other children are drawn after the heading and coin counter.
            base.Draw(gameTime);
        }
    }
    #endregion
}
