/*
 * Draws a vertical menu inside a metal frame with a title bar, splitting each item string on '|'
 * into name, level and cost columns. Update moves the selection up or down with wrap-around and,
 * when locked, pins it to the last item. Draw measures every item to size the frame, then draws
 * the frame, the title and an inner plate. It then lays rows out top to bottom: list rows show
 * their columns and an optional coin, and the trailing _externalItemsCount rows are drawn as
 * single shadowed labels after a gap.
 */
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
        /// <summary>
        /// Number of rows at the end of _menuItems drawn as plain labels instead of column rows.
        /// They are still counted in the frame height.
        /// </summary>
        int _externalItemsCount = 1;
        float _titleBarPercent = .5f;
        /// <summary>
        /// The setter clamps into 0..Length − 1. With an empty array both checks run and the index
        /// ends at −1.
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
        /// <summary>
        /// When set, Update forces the selection onto the last item every frame and Draw leaves out
        /// the coin icons.
        /// </summary>
        bool _locked;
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
            // Texture names are built from panelColor: "blue" gives metalPanel_blueCorner and,
            // with its first letter upper-cased, dotBlue for the selection marker.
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

        public override void Update(GameTime gameTime)
        {
            ih.UpdateBefore();
            // Down from the last row wraps to 0, and up from 0 wraps to the last row.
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
            // Runs after the input checks, so while locked no key press can move the selection off
            // the last item.
            if (_locked)
            {
                selectedIndex = _menuItems.Length - 1;
            }
            _letters2.Update(gameTime);
            _menuTitle.Update(gameTime);
            base.Update(gameTime);

            // Draw reads _rand.GetOscillation for the selection marker's horizontal offset.
            _rand.Update(gameTime);
            ih.UpdateAfter();
        }


        public override void Draw(GameTime gameTime)
        {
            // borderWidth is the corner tile size cut from the panel texture; heightPad is extra
            // vertical padding, added twice to the frame height.
            int borderWidth = 43;
            _calculatedHeight = 0;
            _calculatedWidth = 0;
            int heightPad = 13;
            // The coin is drawn at 0.6 scale further down, so its column is sized to 60% of the
            // texture width.
            int coinTextureWidth = (int)(coinTexture.Width * .6f);
            int spacerWidth = itemText.GetWidth("    ");
            int maxTextWidth = 0;
            int maxCostTextWidth = 0;
            int maxLevelTextWidth = 0;
            // Every item, the trailing ones included, needs at least three '|'-separated fields.
            // arr[1] and arr[2] are read unconditionally, and a shorter split throws
            // IndexOutOfRangeException. Each item adds one scaled row to _calculatedHeight.
            foreach (string item in _menuItems)
            {
                string[] arr = item.Split(new[] { '|' });
                string str = arr[0];
                string level = arr[1];
                string levelCost = arr[2];
                int textWidth = itemText.GetWidth(str);
                int levelTextWidth = itemLevelText.GetWidth(level);
                int costTextWidth = itemCostText.GetWidth(levelCost);
                if (textWidth > maxTextWidth)
                    maxTextWidth = textWidth;
                if (levelTextWidth > maxLevelTextWidth)
                    maxLevelTextWidth = levelTextWidth;
                if (costTextWidth > maxCostTextWidth)
                    maxCostTextWidth = costTextWidth;

                _calculatedHeight += itemText.GetHeight() * _verticalSpacing;
            }
            // Example: name 200, level 60, cost 80, coin 30 and spacer 40 give 200 + 60 + 80 + 30
            // + 2 × 40 = 450. Two-column mode takes one spacer off, leaving 410.
            _calculatedWidth = maxTextWidth + maxLevelTextWidth + maxCostTextWidth + coinTextureWidth + spacerWidth * 2;
            if (_isTwoCol)
            {
                _calculatedWidth -= spacerWidth;
            }
            int frameHeight = (int)_calculatedHeight + heightPad * 2;
            int frameWidth = (int)_calculatedWidth;
            // The frame body's top edge sits at screen center plus _verticalOffset. The top row of
            // tiles is drawn one borderWidth above it, and the bottom row starts at frameHeight
            // below it.
            Vector2 titleCenter = new Vector2(Resolution.VirtualWidth / 2, (Resolution.VirtualHeight / 2) + _verticalOffset);

            Color c = Color.White;

            //top row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - frameWidth / 2 - borderWidth, (int)titleCenter.Y - borderWidth, borderWidth, borderWidth), new Rectangle(0, 0, borderWidth, borderWidth), c);
            // This and the next three lines complete the top row: a left stretch sampled from the
            // half-tile at source x 21, a full 43-pixel tile from source x 43, a right stretch
            // from the half-tile at x 86, and the right corner. With frameWidth 400 and
            // _titleBarPercent .5 around center cx, the left stretch runs from cx − 200 to cx −
            // 21, the middle tile from cx − 21 to cx + 22, and the right stretch from cx + 21 to
            // cx + 200.
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X - Math.Floor(frameWidth * .5f)), (int)titleCenter.Y - borderWidth, (int)(frameWidth * _titleBarPercent) - borderWidth / 2, borderWidth), new Rectangle(borderWidth / 2, 0, borderWidth / 2, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + frameWidth * .5f - frameWidth * (1 - _titleBarPercent) - borderWidth / 2), (int)titleCenter.Y - borderWidth, borderWidth, borderWidth), new Rectangle(borderWidth, 0, borderWidth, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(frameWidth * (.5f - (1 - _titleBarPercent))) + borderWidth / 2), (int)titleCenter.Y - borderWidth, (int)(Math.Floor(frameWidth * (1 - _titleBarPercent)) - borderWidth / 2), borderWidth), new Rectangle(borderWidth * 2, 0, borderWidth / 2, borderWidth), c);
            // Math.Ceiling keeps the right column flush for odd widths. With frameWidth 401 and
            // center 640, the body starts at 640 − 200 = 440 (integer division) and the right
            // column at 640 + 201 = 841, exactly 440 + 401.
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(frameWidth / 2.0f)), (int)titleCenter.Y - borderWidth, borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, 0, borderWidth, borderWidth), c);

            //middle row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - frameWidth / 2 - borderWidth, (int)titleCenter.Y, borderWidth, frameHeight), new Rectangle(0, borderWidth, borderWidth, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - frameWidth / 2, (int)titleCenter.Y, frameWidth, frameHeight), new Rectangle(borderWidth, borderWidth, borderWidth, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(frameWidth / 2.0f)), (int)titleCenter.Y, borderWidth, frameHeight), new Rectangle(_bg.Width - borderWidth, borderWidth, borderWidth, borderWidth), c);

            //bottom row
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - frameWidth / 2 - borderWidth, (int)titleCenter.Y + frameHeight, borderWidth, borderWidth), new Rectangle(0, _bg.Height - borderWidth, borderWidth, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)titleCenter.X - frameWidth / 2, (int)titleCenter.Y + frameHeight, frameWidth, borderWidth), new Rectangle(borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), c);
            _spriteBatch.Draw(_bg, new Rectangle((int)(titleCenter.X + Math.Ceiling(frameWidth / 2.0f)), (int)titleCenter.Y + frameHeight, borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), c);

            // The title is placed half a border left of the body's left edge and half a border
            // above its top, inside the top row of tiles.
            _menuTitle.Draw(_spriteBatch, new Vector2((int)(titleCenter.X - frameWidth / 2 - borderWidth / 2), titleCenter.Y - borderWidth / 2), _menuTitleText, false, false);
            // The plate drops one row per external item plus one more. With 5 items, 1 external
            // and row unit h × s, that gives 5hs − 2hs = 3hs, then 13 pixels of padding above and
            // below.
            float plateContentHeight = _calculatedHeight - itemText.GetHeight() * _verticalSpacing * (1 + _externalItemsCount);
            int plateHeight = (int)plateContentHeight + heightPad * 2;
            int plateWidth = frameWidth + 20;
            // borderWidth / 2 / 2 is integer division: 43 → 21 → 10. titleCenter is moved down one
            // row less 10 pixels for Panel.Draw and moved back afterwards.
            titleCenter.Y = titleCenter.Y + itemText.GetHeight() * _verticalSpacing - borderWidth / 2 / 2;
            int plateBorderWidth = 20;
            Panel.Draw(_spriteBatch, _bgInner, titleCenter, plateBorderWidth, plateWidth, plateHeight, c);
            titleCenter.Y = titleCenter.Y - itemText.GetHeight() * _verticalSpacing + borderWidth / 2 / 2;

          // base.Draw runs after the frame and plate and before the rows, so whatever it draws
          // falls between them in call order.
          base.Draw(gameTime);
            // Rows start half a marker width right of the body's left edge, and half a row plus 10
            // + 13 pixels below the body's top.
            Vector2 itemPos = new Vector2(
                Resolution.VirtualWidth / 2 - _calculatedWidth / 2 + _selection.Width / 2,
                Resolution.VirtualHeight / 2 + _verticalOffset + itemText.GetHeight() * _verticalSpacing / 2 + borderWidth / 2 / 2 + heightPad);

            for (int i = 0; i < _menuItems.Length; i++)
            {
                // A gap of heightPad + 10 separates the first action row from the list rows above
                // it.
                if (i == _menuItems.Length - _externalItemsCount)
                {
                    itemPos.Y += heightPad + 10;
                }
                string[] arr = _menuItems[i].Split(new[] { '|' });
                string str = arr[0];
                // Level and cost are each offset by their column's maximum width minus their own.
                // That way the texts of one column end at the same X when drawn from their left,
                // and the coin's left edge meets the cost column's end.
                if (i < _menuItems.Length - _externalItemsCount)
                {
                    itemText.Draw(_spriteBatch, itemPos, str, false, false);

                    string level = arr[1];
                    string levelCosts = arr[2];

                    // Two-column mode draws no cost text. The level ends one spacer before where
                    // the cost text would otherwise end.
                    if (_isTwoCol)
                    {
                        itemLevelText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + (maxCostTextWidth - itemLevelText.GetWidth(level)) + spacerWidth, itemPos.Y), level, false, false);
                    }
                    else
                    {
                        itemLevelText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + (maxLevelTextWidth - itemLevelText.GetWidth(level)) + spacerWidth, itemPos.Y), level, false, false);
                        itemCostText.Draw(_spriteBatch, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + (maxCostTextWidth - itemCostText.GetWidth(levelCosts)) + spacerWidth * 2, itemPos.Y), levelCosts, false, false);
                    }
                    // A coin appears for any row with a non-empty third field, including in
                    // two-column mode where no cost text is drawn. It is centred on its own origin
                    // and scaled to 0.6.
                    if (!string.IsNullOrEmpty(arr[2]) && !_locked)
                    {
                        _spriteBatch.Draw(coinTexture, new Vector2(itemPos.X + maxTextWidth + maxLevelTextWidth + maxCostTextWidth + coinTextureWidth / 2 + spacerWidth * 2, itemPos.Y), null, null, new Vector2(coinTexture.Width / 2, coinTexture.Height / 2), 0, new Vector2(.6f, .6f), null, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    // A white copy offset one pixel left and one down is drawn first, then the
                    // normal text over it.
                    _letters2.Draw(_spriteBatch, new Vector2(itemPos.X - 1, itemPos.Y + 1), str, false, false, Color.White);
                    _letters2.Draw(_spriteBatch, itemPos, str, false, false);
                }

                if (i == selectedIndex)
                {
                    // The marker sits one marker width left of the row start, centred on its own
                    // origin, with the X offset from _rand.GetOscillation(3, 2) added.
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
                // Rows step by text height times _verticalSpacing, the same unit that was summed
                // into _calculatedHeight.
                itemPos.Y += itemText.GetHeight() * _verticalSpacing;
            }
        }
    }
}
