/*
 * Draws a vertical menu inside a nine-slice metal panel, with a title and a selection marker. The
 * constructor loads fonts and textures and measures the items. Update measures them again every
 * frame, so text an owning screen writes into _menuItems resizes the panel; it then moves the
 * selection up or down with wrap-around. Draw builds the panel around the measured size and draws
 * each item as text plus a row of squares: one filled square per '*' and one shadow square per '|'
 * in the item.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Soccer.Helpers;

namespace Soccer.ScreenManagement
{
    public class MenuComponent : DrawableGameComponent
    {
        /// <summary>
        /// Public so that owning screens can rewrite labels in place; OptionsScreen does this on
        /// every Update.
        /// </summary>
        public string[] _menuItems;
        private int selectedIndex;
        /// <summary>
        /// The setter clamps rather than wraps: with 4 items, 7 becomes 3 and -2 becomes 0. An
        /// empty array leaves the index at -1. Update writes selectedIndex directly and wraps
        /// instead.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set {
                selectedIndex = value;
                if (selectedIndex < 0) selectedIndex = 0;
                if (selectedIndex >= _menuItems.Length) selectedIndex = _menuItems.Length - 1;
            }
        }

        Texture2D _bg;
        Texture2D _selection;
        Texture2D _sqr;
        Texture2D _sqrShadow;

        Color normal = new Color(236,240,241);
        Color shadow = new Color(36, 50, 63);
        Color hilite = new Color(241, 197, 14);

        float _verticalSpacing;

        Game _game;
        SpriteBatch _spriteBatch;

        Vector2 position;

        InputHandler ih = new InputHandler();

        Letters2 _letters2;

        float _calculatedWidth = 0;
        float _calculatedHeight = 0;

        Letters2 _menuTitle;
        int _verticalOffset = 0;

        Vector2 measuredDim;
        Randomizer _rand;
        string _menuTitleText;

        /// <summary>
        /// panelColor must be non-empty, because its first letter is capitalized to build the
        /// marker asset name. verticalSpacing multiplies the font line height to give the step
        /// between items.
        /// </summary>
        public MenuComponent(Game game, SpriteBatch spriteBatch, string[] menuItems, float verticalSpacing, string panelColor = "blue", string menuTitle = "menu", int verticalOffset = 0)
            : base(game)
        {
            _verticalSpacing = verticalSpacing;
            _game = game;
            _spriteBatch = spriteBatch;
            _menuItems = menuItems;
            _menuTitleText = menuTitle;
            _verticalOffset = verticalOffset;
            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), 0.7f, 0.5f);
            _letters2.LoadContent(game.Content);

            _menuTitle = new Letters2("KenVector-Future-45", Color.White * 0.7f, 0.4f, 0.3f);
            _menuTitle.LoadContent(game.Content);

            _bg = game.Content.Load<Texture2D>("all-assets/ui/panels/metalPanel_" + panelColor + "Corner");
            // For example, "red" loads "metalPanel_redCorner" above and "dotRed" here.
            _selection = game.Content.Load<Texture2D>("all-assets/ui/panels/dot"+char.ToUpper(panelColor[0]).ToString()+ panelColor.Substring(1));
            _sqr = game.Content.Load<Texture2D>("all-assets/ui/panels/squareWhite");
            _sqrShadow = game.Content.Load<Texture2D>("all-assets/ui/panels/square_shadow");

            MeasureMenu();

            _rand = new Randomizer(false);
        }

        /// <summary>
        /// Width is the widest item and height is one spaced line per item. For example, 4 items, a
        /// line height of 30 and spacing 2.8 give a height of 4 × 84 = 336.
        /// </summary>
        void MeasureMenu()
        {
            _calculatedHeight = 0;
            _calculatedWidth = 0;
            foreach (string item in _menuItems)
            {
                float w = _letters2.GetWidth(item);
                if (w > _calculatedWidth) _calculatedWidth = w;

                _calculatedHeight += _letters2.GetHeight() * _verticalSpacing;
            }
            measuredDim = new Vector2(_calculatedWidth, _calculatedHeight);
        }

        public override void Initialize()
        {
            base.Initialize();
        }


        public override void Update(GameTime gameTime)
        {
            ih.UpdateBefore();
            // Measuring again here lets labels changed since the last frame resize the panel
            // before it is drawn.
            MeasureMenu();
            // Moving down from the last item wraps to 0, and moving up from 0 wraps to the last
            // item.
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
            _letters2.Update(gameTime);
            _menuTitle.Update(gameTime);

            base.Update(gameTime);
            _rand.Update(gameTime);

            ih.UpdateAfter();
        }

        /// <summary>
        /// Draws the panel first, then the title, then every item, so the items appear on top of
        /// the panel.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // EDGE is the size in pixels of each border slice, both as cut from _bg and as drawn
            // on screen.
            int EDGE = 43;

            int height = (int)_calculatedHeight;
            int width = (int)_calculatedWidth;
            Vector2 center = new Vector2(Resolution.VirtualWidth/2,Resolution.VirtualHeight/2+_verticalOffset);

            Color color = new Color(195,195,229);
            // color is overwritten with white on the next line, so the tint above has no effect.
            color *= 0.5f;
            color = Color.White;
            // The top row is five pieces: left corner, left half, a centre cap cut from source x
            // EDGE to 2·EDGE, right half, and right corner. The row sits directly above center.Y,
            // so center.Y is the top of the content area, not its middle.
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - EDGE), (int)(center.Y - EDGE), EDGE, EDGE),
                new Rectangle(0, 0, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)(center.Y - EDGE), width / 2 - EDGE/2, EDGE),
                new Rectangle(EDGE / 2, 0, EDGE / 2, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - EDGE / 2), (int)(center.Y - EDGE), EDGE, EDGE),
                new Rectangle(EDGE, 0, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + EDGE / 2), (int)(center.Y - EDGE), width / 2 - EDGE/2, EDGE),
                new Rectangle(EDGE * 2, 0, EDGE / 2, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + width / 2), (int)(center.Y - EDGE), EDGE, EDGE),
                new Rectangle(_bg.Width - EDGE, 0, EDGE, EDGE), color);

            // The middle row stretches EDGE-sized source slices over the measured content height.
            // The centre slice also stretches over the full measured width.
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - EDGE), (int)center.Y , EDGE, height),
                new Rectangle(0, EDGE, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)center.Y, width, height),
                new Rectangle(EDGE, EDGE, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg, 
                new Rectangle((int)(center.X + width / 2), (int)center.Y , EDGE, height),
                new Rectangle(_bg.Width - EDGE, EDGE, EDGE, EDGE), color);


            // The bottom row starts at center.Y + height, directly below the content area.
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - EDGE), (int)(center.Y + height), EDGE, EDGE),
                new Rectangle(0, _bg.Height - EDGE, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)(center.Y + height), width, EDGE),
                new Rectangle(EDGE, _bg.Height - EDGE, EDGE, EDGE), color);
            _spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + width / 2), (int)(center.Y + height), EDGE, EDGE),
                new Rectangle(_bg.Width - EDGE, _bg.Height - EDGE, EDGE, EDGE), color);

            // The title is drawn over the top border, half a border in from the panel's left edge.
            _menuTitle.Draw(_spriteBatch, new Vector2((int)(center.X - width / 2 - EDGE / 2), center.Y - EDGE / 2), _menuTitleText);

            base.Draw(gameTime);

            // The first item starts half a spaced line plus EDGE/2 (21 pixels) below the content
            // top. X is the content's left edge moved right by half the marker width. This uses
            // the same screen centre and offset as `center`.
            Vector2 pos = new Vector2(Resolution.VirtualWidth/2 - _calculatedWidth / 2 + _selection.Width / 2, Resolution.VirtualHeight/2 + _verticalOffset + _letters2.GetHeight() * _verticalSpacing / 2 + EDGE / 2);
            for (int i = 0; i < _menuItems.Length; i++)
            {
                if (i == selectedIndex)
                {
                    // The marker is drawn one texture width left of the text and centred on its
                    // own origin. GetOscillation shifts its X each frame.
                    _spriteBatch.Draw(_selection,
                        new Vector2(pos.X - _selection.Width + _rand.GetOscillation(3, 2), pos.Y),
                        null, null,
                        new Vector2(_selection.Width / 2, _selection.Height / 2));
                }

                // Splitting on a character gives one more piece than the number of occurrences.
                // For example, "Music:***|||||||" gives 3 stars and 7 bars.
                int numStars = _menuItems[i].Split('*').Length - 1;
                int numSquares = _menuItems[i].Split('|').Length - 1;
                // Squares start one square width past the end of the text and are spaced 1.2
                // square widths apart.
                for (int j = 0; j < numStars; j++)
                {
                    _spriteBatch.Draw(_sqr,
                        new Vector2(pos.X + _letters2.GetWidth(_menuItems[i]) + j * _sqr.Width * 1.2f+_sqr.Width, pos.Y),
                        null, null,
                        new Vector2(_sqr.Width / 2, _sqr.Height / 2));
                }
                // The index carries on from numStars, so the shadow squares continue the same row
                // right after the filled ones.
                for (int j = numStars; j < numSquares + numStars; j++)
                {
                    _spriteBatch.Draw(_sqrShadow,
                        new Vector2(pos.X + _letters2.GetWidth(_menuItems[i]) + j * _sqr.Width * 1.2f+_sqr.Width, pos.Y),
                        null, null,
                        new Vector2(_sqr.Width / 2, _sqr.Height / 2));
                }

                // A white copy is drawn 1 pixel left and 1 pixel down first, and the normal text
                // is drawn over it.
                _letters2.Draw(_spriteBatch, new Vector2(pos.X-1, pos.Y+1), _menuItems[i], false, false, Color.White);
                _letters2.Draw(_spriteBatch, pos, _menuItems[i]);
                // This step matches MeasureMenu, so the items fill exactly the measured height.
                pos.Y += _letters2.GetHeight() * _verticalSpacing;
            }
        }

        /// <summary>
        /// Draws the string in the shadow colour 2 pixels down and right, then in the given colour
        /// on top.
        /// </summary>
        void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            _spriteBatch.DrawString(font, value, position + new Vector2(2, 2), shadow);
            _spriteBatch.DrawString(font, value, position, color);
        }
    }
}
