using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soccer.Helpers;
using System;

namespace Soccer.ScreenManagement
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MenuComponent3 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        private int selectedIndex;
        public string[] _menuItems;
        private InputHandler ih = new InputHandler();
        float _calculatedWidth = 0;
        float _calculatedHeight = 0;
        int _verticalOffset = 0;
        int _externalItemsCount = 1;
        float _titleBarPercent = .5f;
        /// <summary>
        /// Clamps into 0..Length-1; with an empty item array the clamp leaves -1.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                if (selectedIndex < 0)
                    selectedIndex = 0;
                if (selectedIndex >= _menuItems.Length)
                    selectedIndex = _menuItems.Length - 1;
            }
        }
        Texture2D _bg;
        Texture2D _bgInner;
        Texture2D _selection;
        Texture2D _sqr;
        Texture2D _sqrShadow;
        float _verticalSpacing;
        Microsoft.Xna.Framework.Game _game;
        SpriteBatch _spriteBatch;
        Vector2 position;
        bool _isTwoCol;
       

        Letters2 _letters2;
        Letters2 _menuTitle;
        Letters2 itemText;
        Letters2 itemLevelText;
        Letters2 itemCostText;
        Texture2D coinTexture;

        Vector2 measuredDim;

        Randomizer _rand;

        string _menuTitleText;
        public string MenuTitleText
        {
            get { return _menuTitleText; }
            set { _menuTitleText = value; }
        }
        bool _locked;
        /// <summary>
        /// panelColor must be non-empty, because its first letter is upper-cased to build the
        /// selection texture name, so "blue" loads "dotBlue".
        /// </summary>
        public MenuComponent3(Microsoft.Xna.Framework.Game game, SpriteBatch spriteBatch, string[] menuItems, float verticalSpacing, string panelColor = "blue", string menuTitle = "menu", int verticalOffset = 0, bool locked = false, int externalItemsCount = 1, bool isTwoCol=false, float titleBarPercent=.5f)
            : base(game)
        {
            _titleBarPercent = titleBarPercent;
            _externalItemsCount = externalItemsCount;
            _isTwoCol = isTwoCol;
            _locked = locked;
            _verticalSpacing = verticalSpacing;
            _game = game;
            _spriteBatch = spriteBatch;
            _menuItems = menuItems;
            _menuTitleText = menuTitle;
            _verticalOffset = verticalOffset;
            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), .7f, .5f);
            _letters2.LoadContent(game.Content);
            itemText = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), .7f, .45f);
            itemText.LoadContent(game.Content);
            itemLevelText = new Letters2("KenVector-Future-Thin-45", new Color(102, 105, 109), .7f, .4f);
            itemLevelText.LoadContent(game.Content);
            itemCostText = new Letters2("KenVector-Future-Thin-45", new Color(96, 96, 96), .7f, .5f);
            itemCostText.LoadContent(game.Content);
            _menuTitle = new Letters2("KenVector-Future-45", Color.White * .7f, .4f, .3f);
            _menuTitle.LoadContent(game.Content);
            _bg = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_{0}Corner", panelColor));
            _bgInner = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_plate"));
            _selection = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/dot{0}", char.ToUpper(panelColor[0]) + panelColor.Substring(1)));
            coinTexture = game.Content.Load<Texture2D>("all-assets/game/coin");
            _sqr = game.Content.Load<Texture2D>("all-assets/ui/panels/squareWhite");
            _sqrShadow = game.Content.Load<Texture2D>("all-assets/ui/panels/square_shadow");

            _rand = new Randomizer(false);
        }
        

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Down past the last row wraps to 0 and up past 0 wraps to the last row, so the list
        /// cycles.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            ih.UpdateBefore();
            if (ih.PollActionPressed(InputHandler.InputActions.SelectDown))
            {
                selectedIndex++;
                if (selectedIndex == _menuItems.Length)
                    selectedIndex = 0;
            }
            if (ih.PollActionPressed(InputHandler.InputActions.SelectUp))
            {
                selectedIndex--;
                if (selectedIndex < 0)
                    selectedIndex = _menuItems.Length - 1;
            }
            // Lock mode runs after the input checks, so the marker stays pinned on the last row
            // whatever was pressed.
            if (_locked)
            {
                selectedIndex = _menuItems.Length - 1;
            }
            _letters2.Update(gameTime);
            _menuTitle.Update(gameTime);
            base.Update(gameTime);

            // The oscillation used for the marker's horizontal wobble in Draw advances here once
            // per update.
            _rand.Update(gameTime);
            ih.UpdateAfter();
        }


        /// <summary>
        /// Size is recomputed every frame from the current item strings, so text swapped into
        /// _menuItems resizes the panel on the next draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // s is the corner tile size cut from the panel texture; i is extra vertical padding,
            // added twice to the frame height.
            int s = 43;
            _calculatedHeight = 0;
            _calculatedWidth = 0;
            int i = 13;
            int coinTextureWidth = (int)(coinTexture.Width * .6f);
            int spacerWidth = itemText.GetWidth("    ");
            int maxTextWidth = 0;
            int maxCostTextWidth = 0;
            int maxLevelTextWidth = 0;
            // Every row, action rows included, is measured and adds one row height, so action-row
            // text can also widen the name column.
            foreach (string item in _menuItems)
            {
                string[] arr = item.Split(new[] { '|' });
                string str = arr[0];
                string level = arr[1];
                string levelCost = arr[2];
                int temp = itemText.GetWidth(str);
                int itemTextHeight2 = itemLevelText.GetWidth(level);
                int itemTextHeight3 = itemCostText.GetWidth(levelCost);
                if (temp > maxTextWidth)
                    maxTextWidth = temp;
                if (itemTextHeight2 > maxLevelTextWidth)
                    maxLevelTextWidth = itemTextHeight2;
                if (itemTextHeight3 > maxCostTextWidth)
                    maxCostTextWidth = itemTextHeight3;

                _calculatedHeight += itemText.GetHeight() * _verticalSpacing;
            }
            // Width is name + level + cost + coin columns plus two spacers; two-column mode keeps
            // one spacer because no cost text is drawn.
            _calculatedWidth = maxTextWidth + maxLevelTextWidth + maxCostTextWidth + coinTextureWidth + spacerWidth * 2;
            if (_isTwoCol)
            {
                _calculatedWidth -= spacerWidth;
            }
            // x2 is the frame height and y2 the frame width, despite the letters.
            int x2 = (int)_calculatedHeight + i * 2;
            int y2 = (int)_calculatedWidth;
            Vector2 titleCenter = new Vector2(Resolution.VirtualWidth / 2, (Resolution.VirtualHeight / 2) + _verticalOffset);

            Color c = Color.White;

            //top row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - y2 / 2 - s, (int)titleCenter.Y - s, s, s), new Rectangle(0, 0, s, s), c);
            // The top edge is split at _titleBarPercent of the width so the middle tile can form
            // the title tab; with .5 both halves span half the width.
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X - Math.Floor(y2 * .5f)), (int)titleCenter.Y - s, (int)(y2 * _titleBarPercent) - s / 2, s), new Rectangle(s / 2, 0, s / 2, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + y2 * .5f - y2 * (1 - _titleBarPercent) - s / 2), (int)titleCenter.Y - s, s, s), new Rectangle(s, 0, s, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(y2 * (.5f - (1 - _titleBarPercent))) + s / 2), (int)titleCenter.Y - s, (int)(Math.Floor(y2 * (1 - _titleBarPercent)) - s / 2), s), new Rectangle(s * 2, 0, s / 2, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(y2 / 2.0f)), (int)titleCenter.Y - s, s, s), new Rectangle(_bg.Width - s, 0, s, s), c);

            //middle row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - y2 / 2 - s, (int)titleCenter.Y, s, x2), new Rectangle(0, s, s, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - y2 / 2, (int)titleCenter.Y, y2, x2), new Rectangle(s, s, s, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(y2 / 2.0f)), (int)titleCenter.Y, s, x2), new Rectangle(_bg.Width - s, s, s, s), c);

            //bottom row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - y2 / 2 - s, (int)titleCenter.Y + x2, s, s), new Rectangle(0, _bg.Height - s, s, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - y2 / 2, (int)titleCenter.Y + x2, y2, s), new Rectangle(s, _bg.Height - s, s, s), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(y2 / 2.0f)), (int)titleCenter.Y + x2, s, s), new Rectangle(_bg.Width - s, _bg.Height - s, s, s), c);

            _menuTitle.Draw(_spriteBatch, new Vector2((int)(titleCenter.X - y2 / 2 - s / 2), titleCenter.Y - s / 2), _menuTitleText, false, false);
            // The inner plate covers only the list rows, leaving out the header height and the
            // trailing action rows.
            float a = _calculatedHeight - itemText.GetHeight() * _verticalSpacing * (1 + _externalItemsCount);
            int a2 = (int)a + i * 2;
            int y3 = y2 + 20;
            // The plate is drawn one row lower, then titleCenter is moved back so later positions
            // use the original centre.
            titleCenter.Y = titleCenter.Y + itemText.GetHeight() * _verticalSpacing - s / 2 / 2;
            int x3 = 20;
            Panel.Draw(_spriteBatch, _bgInner, titleCenter, x3, y3, a2, c);
            titleCenter.Y = titleCenter.Y - itemText.GetHeight() * _verticalSpacing + s / 2 / 2;

          base.Draw(gameTime);
            Vector2 itemPos = new Vector2(
                Resolution.VirtualWidth / 2 - _calculatedWidth / 2 + _selection.Width / 2,
                Resolution.VirtualHeight / 2 + _verticalOffset + itemText.GetHeight() * _verticalSpacing / 2 + s / 2 / 2 + i);

            for (int x = 0; x < _menuItems.Length; x++)
            {
                // A gap of i + 10 separates the first action row from the list rows above it.
                if (x == _menuItems.Length - _externalItemsCount)
                {
                    itemPos.Y += i + 10;
                }
                string[] arr = _menuItems[x].Split(new[] { '|' });
                string str = arr[0];
                // List rows draw name, level and cost; action rows draw only their first field in
                // the bold font.
                if (x < _menuItems.Length - _externalItemsCount)
                {
                    itemText.Draw(_spriteBatch, itemPos, str, false, false);

                    string level = arr[1];
                    string levelCosts = arr[2];

                    if (_isTwoCol)
                    {
                        // In two-column mode the level is right-aligned in the cost column's slot
                        // and no cost is drawn.
                        itemLevelText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + (maxCostTextWidth - itemLevelText.GetWidth(level)) + spacerWidth, itemPos.Y), level, false, false);
                    }
                    else
                    {
                        // Level and cost are right-aligned inside their columns by adding the
                        // unused part of each maximum width.
                        itemLevelText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + (maxLevelTextWidth - itemLevelText.GetWidth(level)) + spacerWidth, itemPos.Y), level, false, false);
                        itemCostText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + (maxCostTextWidth - itemCostText.GetWidth(levelCosts)) + spacerWidth * 2, itemPos.Y), levelCosts, false, false);
                    }
                    // The coin shows only for a non-empty cost and is hidden while locked.
                    if (!string.IsNullOrEmpty(arr[2]) && !_locked)
                    {
                        _spriteBatch.Draw(coinTexture, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + maxCostTextWidth + coinTextureWidth / 2 + spacerWidth * 2, itemPos.Y), null, null, new Vector2(coinTexture.Width / 2, coinTexture.Height / 2), 0, new Vector2(.6f, .6f), null, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    // White text is drawn one pixel left and down first, then the main text over
                    // it, giving a shadow.
                    _letters2.Draw(_spriteBatch, new Vector2(itemPos.X - 1, itemPos.Y + 1), str, false, false, Color.White);
                    _letters2.Draw(_spriteBatch, itemPos, str, false, false);
                }

                if (x == selectedIndex)
                {
                    _spriteBatch.Draw(
                        _selection,
                        new Vector2(itemPos.X - _selection.Width + _rand.GetOscillation(3, 2), itemPos.Y),
                        null,
                        null,
                        new Vector2(_selection.Width / 2, _selection.Height / 2),
                        0,
                        null,
                        null, SpriteEffects.None, 0);
                }
                itemPos.Y += itemText.GetHeight() * _verticalSpacing;
            }
        }
    }
}
