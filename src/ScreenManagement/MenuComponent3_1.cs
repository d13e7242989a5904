/*
 * Draws a framed, centered menu whose rows are split on '|' into a name, a level and a cost, and
 * moves a selection marker between them. Update reads up and down actions from its own
 * InputHandler and wraps the selection around the list. When the menu is locked, Update pins the
 * selection to the last row instead. Draw measures every row each frame to size a nine-slice outer
 * panel and a smaller inner plate. It then lays the rows out in three right-aligned columns with a
 * coin icon, and draws the last two rows apart in a shadowed style. Update and Draw share the
 * selection index, the lock flag and the Randomizer, which Update advances and Draw samples for
 * the marker's sway.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soccer.GameManagement;
using Soccer.Helpers;

namespace Soccer.ScreenManagement
{
    public class MenuComponent3_1 : DrawableGameComponent
    {
        /// <summary>
        /// Other code can rewrite entries in place. Draw re-splits every entry on each call, so a
        /// change appears on the next draw. Each entry needs at least two '|' separators, because
        /// Draw reads split[1] and split[2] without checking.
        /// </summary>
        public string[] _menuItems;
        /// <summary>
        /// Update writes this field directly, wrapping it instead of clamping, so it bypasses the
        /// setter below.
        /// </summary>
        private int selectedIndex;

        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
            // Clamps into [0, Length-1]: with 5 rows, 7 becomes 4 and -3 becomes 0. With an empty
            // array the second check runs last, so the value ends at -1.
            set
            {
                selectedIndex = value;
                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                }
                if (selectedIndex >= _menuItems.Length)
                {
                    selectedIndex = _menuItems.Length - 1;
                }
            }
        }

        /// <summary>
        /// Reset to zero and rebuilt from the measured rows at the start of every Draw.
        /// </summary>
        private float _calculatedWidth = 0;
        private float _calculatedHeight = 0;
        private Texture2D _bg;
        private Texture2D _bgInner;
        private Texture2D _selection;

        private Texture2D _sqr;
        private Texture2D _sqrShadow;

        private float _verticalSpacing;
        private int _verticalOffset = 0;

        private Game _game;
        private SpriteBatch _spriteBatch;
        private Vector2 position;

        private Letters2 _letters2;
        private Letters2 _menuTitle;
        private Letters2 itemText;
        private Letters2 itemLevelText;
        private Letters2 itemCostText;
        private Texture2D coinTexture;

        private Vector2 measuredDim;
        private Randomizer _rand;

        private string _menuTitleText;

        /// <summary>
        /// Per-instance handler; Update calls UpdateBefore before polling and UpdateAfter after all
        /// polls.
        /// </summary>
        InputHandler ih = new InputHandler();

        /// <summary>
        /// Number of trailing rows set apart from the rest. The inner plate height leaves them out,
        /// they get extra vertical spacing, and they are drawn with _letters2 instead of the
        /// three-column layout.
        /// </summary>
        int externalItemsCount = 2;

        /// <summary>
        /// When set, Update forces the selection onto the last row and Draw hides the coin icons.
        /// </summary>
        bool _locked = false;

        public MenuComponent3_1(Game game, SpriteBatch spriteBatch, string[] menuItems, float verticalSpacing, string panelColor = "blue", string menuTitle = "menu", int verticalOffset = 0, bool locked = false)
            : base(game)
        {
            _locked = locked;
            _verticalSpacing = verticalSpacing;
            _game = game;
            _spriteBatch = spriteBatch;
            _menuItems = menuItems;

            _menuTitleText = menuTitle;
            _verticalOffset = verticalOffset;

            // _letters2 draws the trailing rows, itemText, itemLevelText and itemCostText draw the
            // three columns of regular rows, and _menuTitle draws the caption on the frame.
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

            // panelColor picks the corner panel and the selection dot. "blue" gives
            // metalPanel_blueCorner and dotBlue, with the first character upper-cased, so
            // panelColor must be non-empty.
            _bg = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_{0}Corner", panelColor));
            _bgInner = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_plate", panelColor));
            _selection = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/dot{0}", char.ToUpper(panelColor[0]) + panelColor.Substring(1)));
            coinTexture = game.Content.Load<Texture2D>("all-assets/game/coin");

            _sqr = game.Content.Load<Texture2D>("all-assets/ui/panels/squareWhite");
            _sqrShadow = game.Content.Load<Texture2D>("all-assets/ui/panels/square_shadow");

            _rand = new Randomizer();
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        /// <summary>
        /// The two action polls must stay between ih.UpdateBefore and ih.UpdateAfter.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            ih.UpdateBefore();

            // Down wraps past the last row to 0 and up wraps from 0 to the last row. With 4 rows,
            // index 3 plus down gives 0, and index 0 plus up gives 3.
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

            // Runs after navigation, so any press in the same frame is overridden and the marker
            // never leaves the last row while locked.
            if(_locked)
            {
                selectedIndex = _menuItems.Length - 1;
            }

            _letters2.Update(gameTime);
            _menuTitle.Update(gameTime);
            base.Update(gameTime);

            // Advances the Randomizer that Draw samples to sway the selection marker.
            _rand.Update(gameTime);

            ih.UpdateAfter();
        }

        /// <summary>
        /// Recomputes every size from the current rows on each call. It draws into _spriteBatch
        /// without calling Begin or End, so the caller must already have the batch open.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Side of the square tiles cut from _bg. The top strip reads source columns up to
            // borderWidth*2 + borderWidth/2 = 107.
            int borderWidth = 43;

            _calculatedHeight = 0;
            _calculatedWidth = 0;

            int verticalSpaceAdd = 13;
            int coinTextureWidth = (int)(coinTexture.Width * 0.6f);

            // The column gap is the rendered width of four spaces in itemText.
            int gapBetweenItems = itemText.GetWidth("    ", 1.0f);

            int maxWidth = 0;
            int maxLevelWidth = 0;
            int maxCostWidth = 0;
            // The first pass tracks the widest name, level and cost separately so each column can
            // be right-aligned later. It also adds one line step (text height times
            // _verticalSpacing) per row.
            for ( int i = 0 ; i < _menuItems.Length ; i++ )
            {
                string str = _menuItems[i];
                // "Speed|2|150" splits into name "Speed", level "2" and cost "150". An entry with
                // fewer fields throws when split[1] or split[2] is read.
                string[] split = str.Split('|');
                string item = split[0];
                string level = split[1];
                string cost = split[2];

                int itemWidth = itemText.GetWidth(item, 1.0f);
                int levelWidth = itemLevelText.GetWidth(level, 1.0f);
                int costWidth = itemCostText.GetWidth(cost, 1.0f);

                if (itemWidth > maxWidth)
                {
                    maxWidth = itemWidth;
                }
                if (levelWidth > maxLevelWidth)
                {
                    maxLevelWidth = levelWidth;
                }
                if (costWidth > maxCostWidth)
                {
                    maxCostWidth = costWidth;
                }

                _calculatedHeight += itemText.GetHeight() * _verticalSpacing;
            }
            // Interior width = the three widest columns + the coin at 60% scale + two gaps.
            _calculatedWidth = maxWidth + maxLevelWidth + maxCostWidth + coinTextureWidth + gapBetweenItems * 2;


            // Adds 13 px of padding above and below the rows.
            int innerHeight = (int)_calculatedHeight + verticalSpaceAdd * 2;
            int innerWidth = (int)_calculatedWidth;
            // X is the screen's horizontal center. Y is the top of the interior, moved by
            // _verticalOffset.
            Vector2 pos = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2 + _verticalOffset);
            Color color = Color.White;

            // The top edge uses five pieces so that a fixed middle tile stays centered. With
            // innerWidth 300 the left corner starts at cx-193, the left stretch covers cx-150 to
            // cx-21, the middle tile is cx-21 to cx+22, the right stretch runs to cx+150, and the
            // right corner sits at cx+150. Here borderWidth/2 is 21.
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2 - borderWidth), (int)(pos.Y - borderWidth), borderWidth, borderWidth), new Rectangle(0, 0, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y - borderWidth), innerWidth / 2 - borderWidth / 2, borderWidth), new Rectangle(borderWidth / 2, 0, borderWidth / 2, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - borderWidth / 2), (int)(pos.Y - borderWidth), borderWidth, borderWidth), new Rectangle(borderWidth, 0, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X + borderWidth / 2), (int)(pos.Y - borderWidth), innerWidth / 2 - borderWidth / 2, borderWidth), new Rectangle(borderWidth * 2, 0, borderWidth / 2, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X + innerWidth / 2), (int)(pos.Y - borderWidth), borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, 0, borderWidth, borderWidth), color);

            // The middle band stretches the second tile row of _bg down to innerHeight for the
            // left edge, the fill and the right edge.
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2 - borderWidth), (int)(pos.Y), borderWidth, innerHeight), new Rectangle(0, borderWidth, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y), innerWidth, innerHeight), new Rectangle(borderWidth, borderWidth, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X + innerWidth / 2), (int)(pos.Y), borderWidth, innerHeight), new Rectangle(_bg.Width - borderWidth, borderWidth, borderWidth, borderWidth), color);

            // The bottom band uses the last borderWidth pixel rows of _bg.
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2 - borderWidth), (int)(pos.Y + innerHeight), borderWidth, borderWidth), new Rectangle(0, _bg.Height - borderWidth, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y + innerHeight), innerWidth, borderWidth), new Rectangle(borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), color);
            _spriteBatch.Draw(_bg, new Rectangle((int)(pos.X + innerWidth / 2), (int)(pos.Y + innerHeight), borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), color);

            // The caption sits on the top strip, half a border in from the frame's outer left edge
            // and half a border above the interior.
            _menuTitle.Draw(_spriteBatch, new Vector2((int)(pos.X - innerWidth / 2 - borderWidth / 2), pos.Y - borderWidth / 2), _menuTitleText);

            // Leaves out (1 + externalItemsCount) line steps. With 5 rows the plate spans 2 line
            // steps plus 26 px.
            float plateContentHeight = _calculatedHeight - itemText.GetHeight() * _verticalSpacing * (1 + externalItemsCount);
            int plateHeight = (int)plateContentHeight + verticalSpaceAdd * 2;
            // The plate is 20 px wider than the interior, and its 20 px border tiles extend
            // further, overlapping the frame's border.
            int plateWidth = (innerWidth + 20);

            // Lowers pos.Y by one line step minus 10 px (21/2 under integer division) before
            // drawing the plate.
            pos.Y += itemText.GetHeight() * _verticalSpacing - borderWidth / 2 / 2;
            int plateBorderWidth = 20;
            // The plate is a three-by-three nine-slice of _bgInner with 20 px corners.
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2 - plateBorderWidth), (int)(pos.Y - plateBorderWidth), plateBorderWidth, plateBorderWidth), new Rectangle(0, 0, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2), (int)(pos.Y - plateBorderWidth), plateWidth, plateBorderWidth), new Rectangle(plateBorderWidth, 0, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X + plateWidth / 2), (int)(pos.Y - plateBorderWidth), plateBorderWidth, plateBorderWidth), new Rectangle(_bgInner.Width - plateBorderWidth, 0, plateBorderWidth, plateBorderWidth), color);

            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2 - plateBorderWidth), (int)(pos.Y), plateBorderWidth, plateHeight), new Rectangle(0, plateBorderWidth, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2), (int)(pos.Y), plateWidth, plateHeight), new Rectangle(plateBorderWidth, plateBorderWidth, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X + plateWidth / 2), (int)(pos.Y), plateBorderWidth, plateHeight), new Rectangle(_bgInner.Width - plateBorderWidth, plateBorderWidth, plateBorderWidth, plateBorderWidth), color);

            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2 - plateBorderWidth), (int)(pos.Y + plateHeight), plateBorderWidth, plateBorderWidth), new Rectangle(0, _bgInner.Height - plateBorderWidth, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X - plateWidth / 2), (int)(pos.Y + plateHeight), plateWidth, plateBorderWidth), new Rectangle(plateBorderWidth, _bgInner.Height - plateBorderWidth, plateBorderWidth, plateBorderWidth), color);
            _spriteBatch.Draw(_bgInner, new Rectangle((int)(pos.X + plateWidth / 2), (int)(pos.Y + plateHeight), plateBorderWidth, plateBorderWidth), new Rectangle(_bgInner.Width - plateBorderWidth, _bgInner.Height - plateBorderWidth, plateBorderWidth, plateBorderWidth), color);


            // Undoes the shift so pos.Y is back at the interior top.
            pos.Y -= itemText.GetHeight() * _verticalSpacing - borderWidth / 2 / 2;

            base.Draw(gameTime);

            // tira os textos agrupados
            Vector2 itemPos = new Vector2((Resolution.VirtualWidth / 2 - _calculatedWidth / 2) + _selection.Width / 2, Resolution.VirtualHeight / 2 + _verticalOffset + itemText.GetHeight() * _verticalSpacing / 2  + borderWidth / 2 / 2 + verticalSpaceAdd);
            // itemPos starts half a dot width right of the content's left edge. Vertically it
            // starts half a line step + 10 + 13 px below the interior top, and it advances one
            // line step per row.
            for ( int i = 0 ; i < _menuItems.Length ; i++ )
            {
                // The first trailing row gets 13 px here and another 13 px below, so it sits 26 px
                // lower. The next row inherits that shift and adds its own 13 px.
                if(i == _menuItems.Length - externalItemsCount)
                {
                    itemPos.Y += verticalSpaceAdd;
                }

                string str = _menuItems[i];
                string[] split = str.Split('|');
                string item = split[0];
                string level = split[1];
                string cost = split[2];

                if (i < _menuItems.Length - externalItemsCount)
                {
                    itemText.Draw(_spriteBatch, new Vector2(itemPos.X,
                                                            itemPos.Y), item);


                    // Right-aligns the level so it always ends at itemPos.X + maxWidth +
                    // maxLevelWidth + gap. If maxLevelWidth is 40 and this level is 25 wide, it
                    // moves 15 px right.
                    itemLevelText.Draw(_spriteBatch, new Vector2(itemPos.X + maxWidth + (maxLevelWidth - itemLevelText.GetWidth(level, 1.0f)) + gapBetweenItems,
                                                                itemPos.Y), level);; 
                    
                    // Right-aligns the cost in the same way, ending two gaps past the name and
                    // level columns.
                    itemCostText.Draw(_spriteBatch, new Vector2(itemPos.X + maxWidth + maxLevelWidth + (maxCostWidth - itemCostText.GetWidth(cost, 1.0f)) + gapBetweenItems * 2,
                                                                itemPos.Y), cost); 
                
                    // The coin is drawn only for a non-empty cost on an unlocked menu. It is
                    // centered half a scaled width past the cost column, using a texture-center
                    // origin and the same 0.6 scale as coinTextureWidth.
                    if (!string.IsNullOrEmpty(split[2]) && !_locked)
                    {
                        _spriteBatch.Draw(coinTexture, new Vector2(itemPos.X + maxWidth + maxLevelWidth + maxCostWidth + coinTextureWidth / 2 + gapBetweenItems * 2,
                                                                   itemPos.Y),
                                                       null,
                                                       null,
                                                       new Vector2(coinTexture.Width / 2, coinTexture.Height / 2),
                                                       0,
                                                       new Vector2(0.6f, 0.6f),
                                                       null,
                                                       SpriteEffects.None,
                                                       0);
                    }
                } else
                {
                    itemPos.Y += verticalSpaceAdd;

                    // Draws a white copy 1 px left and 1 px down first, then draws the normal copy
                    // at the row position.
                    _letters2.Draw(_spriteBatch, new Vector2(itemPos.X - 1.0f,
                                                        itemPos.Y + 1.0f), item, false, false, Color.White);
                    _letters2.Draw(_spriteBatch, new Vector2(itemPos.X,
                                                        itemPos.Y), item);
                }

                // The marker sits one dot width left of the row start, centered through its
                // origin, and its X is offset by the Randomizer oscillation.
                if (i == selectedIndex)
                {
                    _spriteBatch.Draw(_selection, new Vector2(itemPos.X - _selection.Width + _rand.GetOscillation(3f, 2f),
                                                              itemPos.Y), 
                                                  null, 
                                                  null,
                                                  new Vector2(_selection.Width / 2, _selection.Height / 2));
                }

                itemPos.Y += itemText.GetHeight() * _verticalSpacing;
            }
        }
    }
}
