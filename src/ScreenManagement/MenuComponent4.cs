/*
 * Draws a centered menu panel of text entries and moves a highlight dot between them with up and
 * down input. Each entry is a string split on '|' into name, level and cost, and the last entry is
 * drawn in its own style as the back option. The constructor loads fonts and panel textures
 * through the game's content manager. Update changes selectedIndex and steps the text and
 * oscillation state. Draw rebuilds the panel size from the entries every frame, then draws the
 * outer border, the title, the inner plate, the entry text and the selection dot.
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
    /// <summary>
    /// Selection and layout state live in fields shared by Update and Draw, and nothing is cached
    /// between frames except selectedIndex.
    /// </summary>
    public class MenuComponent4 : DrawableGameComponent
    {
        /// <summary>
        /// Draw reads p[1] and p[2] of every entry when measuring, including the last one, so each
        /// string needs at least two '|' separators or Draw throws IndexOutOfRangeException.
        /// </summary>
        public string[] _menuItems;
        /// <summary>
        /// Each instance owns its own handler, so input is polled per menu rather than shared with
        /// other components.
        /// </summary>
        private Soccer.Helpers.InputHandler ih = new Soccer.Helpers.InputHandler();
        /// <summary>
        /// The currently selected menu item.
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// The currently selected menu item.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;

                // Clip values so selectedIndex never leaves
                // the bounds of the array.
                if (selectedIndex < 0)
                    selectedIndex = 0;
                // Clamps rather than wraps: with 4 entries, setting 7 gives 3 and setting -2 gives
                // 0. Keyboard moves in Update wrap around instead.
                if (selectedIndex >= _menuItems.Length)
                    selectedIndex = _menuItems.Length - 1;
            }
        }

        private Texture2D _bg;
        private Texture2D _bgInner;
        private Texture2D _selection;
        private Texture2D _sqr;
        private Texture2D _sqrShadow;
        /// <summary>
        /// Both sizes are reset and rebuilt at the start of every Draw, so edits to _menuItems show
        /// up on the next frame.
        /// </summary>
        float _calculatedWidth = 0;
        float _calculatedHeight = 0;
        int _verticalOffset = 0;
        /// <summary>
        /// Multiplies itemText.GetHeight() to give the vertical step used between lines everywhere
        /// in Draw.
        /// </summary>
        private float _verticalSpacing;

        private Game _game;
        private SpriteBatch _spriteBatch;
        /// <summary>
        /// Reassigned in each Draw and shifted down temporarily while the inner plate is drawn.
        /// </summary>
        Vector2 position;

        Letters2 _letters2;
        Letters2 _menuTitle;
        Letters2 itemText;
        Letters2 itemLevelText;
        Letters2 itemCostText;
        Vector2 measuredDim;
        /// <summary>
        /// Stepped in Update. Its GetOscillation value is added to the dot's X so the marker moves
        /// sideways.
        /// </summary>
        Randomizer _rand;

        /// <summary>
        /// All fonts and textures load here, so game.Content must be usable at construction.
        /// panelColor must be non-empty because its first letter is taken with Substring(0, 1).
        /// </summary>
        public MenuComponent4(Game game, SpriteBatch spriteBatch, string[] menuItems, float verticalSpacing, string panelColor = "blue", string menuTitle = "menu", int verticalOffset = 0)
            : base(game)
        {
            _verticalSpacing = verticalSpacing;
            _game = game;
            _spriteBatch = spriteBatch;
            _menuItems = menuItems;
            // The menu opens on its last entry, the back option.
            selectedIndex = _menuItems.Length - 1;
            _menuTitleText = menuTitle;
            _verticalOffset = verticalOffset;

            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), 0.7f, 0.5f);
            _letters2.LoadContent(game.Content);

            itemText = new Letters2("KenVector-Future-Thin-45", new Color(96, 96, 96), 0.7f, 0.4f);
            itemText.LoadContent(game.Content);

            itemLevelText = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), 0.7f, 0.47f);
            itemLevelText.LoadContent(game.Content);

            itemCostText = new Letters2("KenVector-Future-Thin-45", new Color(145, 152, 162), 0.7f, 0.37f);
            itemCostText.LoadContent(game.Content);



            // ~~~~~~~~~~ Title text ~~~~~~~~~~
            _menuTitle = new Letters2("KenVector-Future-45", Color.White * 0.7f, 0.4f, 0.3f);
            _menuTitle.LoadContent(game.Content);

            // ~~~~~~~~~~ Background border ~~~~~~~~~~
            _bg = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_{0}Corner", panelColor));
            // The plate path has no {0} placeholder, so every panelColor loads the same plate
            // texture.
            _bgInner = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/metalPanel_plate", panelColor));
            // The first letter is upper-cased, so "blue" loads "dotBlue".
            _selection = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/dot{0}", panelColor.Substring(0, 1).ToUpper() + panelColor.Substring(1)));
            _sqr = game.Content.Load<Texture2D>("all-assets/ui/panels/squareWhite");
            _sqrShadow = game.Content.Load<Texture2D>(string.Format("all-assets/ui/panels/square_shadow"));

            _rand = new Randomizer();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        private string _menuTitleText;

        public override void Update(GameTime gameTime)
        {
            // All action polling sits between UpdateBefore and UpdateAfter on the same handler,
            // once per frame.
            ih.UpdateBefore();

            if (ih.PollActionPressed(Soccer.Helpers.InputHandler.InputActions.SelectDown))
            {
                selectedIndex++;
                // Wraps at both ends: with 4 entries, moving down from 3 gives 0, and moving up
                // from 0 gives 3.
                if (selectedIndex == _menuItems.Length)
                    selectedIndex = 0;
            }

            if (ih.PollActionPressed(Soccer.Helpers.InputHandler.InputActions.SelectUp))
            {
                selectedIndex--;
                if (selectedIndex < 0)
                    selectedIndex = _menuItems.Length - 1;
            }


            // Only these two text objects and _rand are stepped each frame; the entry text objects
            // are only drawn.
            _letters2.Update(gameTime);
            _menuTitle.Update(gameTime);
            base.Update(gameTime);

            _rand.Update(gameTime);
            ih.UpdateAfter();
        }


        /// <summary>
        /// The shared _spriteBatch is not begun or ended here, so this runs inside a Begin/End pair
        /// owned by the caller.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // The same 43 pixels serve as the on-screen border thickness and as the size of the
            // tiles cut from the corners and edges of _bg.
            int borderWidth = 43;

            // size and position
            _calculatedHeight = 0;
            _calculatedWidth = 0;
            int heightPad = 13;

            int fakeTextWidth = itemText.GetWidth("    ", 1);
            int highestWidth = 0;
            // Width is the widest name, level or cost string among all entries. Height adds one
            // line step per entry, or four steps for an entry with both level and cost.
            foreach (string currItem in _menuItems)
            {
                string[] p = currItem.Split('|');
                string name = p[0];
                string itemLvlText = p[1];
                string itemCstText = p[2];
                int tw = itemText.GetWidth(name, 1);
                int lw = itemLevelText.GetWidth(itemLvlText);
                int cw = itemCostText.GetWidth(itemCstText);

                if (tw > highestWidth)
                    highestWidth = tw;

                if (lw > highestWidth)
                    highestWidth = lw;

                if (cw > highestWidth)
                    highestWidth = cw;

                // Both strings must be non-empty for the four-step height. Example: height 40 and
                // spacing 1.2 give a step of 48, so entries full, full and back sum to 192 + 192 +
                // 48 = 432.
                if (!itemLvlText.Equals("") && !itemCstText.Equals(""))
                {
                    _calculatedHeight += ((itemText.GetHeight() * _verticalSpacing) * 3) + (itemText.GetHeight() * _verticalSpacing);
                }
                else
                {
                    _calculatedHeight += (itemText.GetHeight() * _verticalSpacing);
                }
            }

            // One step is removed from the total, so the example above becomes 384, and h becomes
            // 384 + 26 = 410.
            _calculatedHeight -= (itemText.GetHeight() * _verticalSpacing);
            _calculatedWidth = highestWidth;


            int h = (int)_calculatedHeight + (heightPad * 2);
            int w = (int)_calculatedWidth;

            // X is the panel's horizontal center and Y is the top of the area inside the outer
            // border.
            position = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2 + _verticalOffset);

            // Panel color
            Color bgc = Color.White;

            // top left
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2 - borderWidth, (int)position.Y - borderWidth, borderWidth, borderWidth), new Rectangle(0, 0, borderWidth, borderWidth), bgc);
            // top
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2, (int)position.Y - borderWidth, w / 2 - borderWidth / 2, borderWidth), new Rectangle(borderWidth / 2, 0, borderWidth / 2, borderWidth), bgc);
            // The top edge is drawn in three pieces. The left and right pieces stretch 21-pixel
            // source columns, and a 43-pixel tile from source x=43 sits unstretched at the center.
            // With w=300 the pieces span X-150 to X-21, X-21 to X+22, and X+21 to X+150.
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - borderWidth / 2, (int)position.Y - borderWidth, borderWidth, borderWidth), new Rectangle(borderWidth, 0, borderWidth, borderWidth), bgc);
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X + borderWidth / 2, (int)position.Y - borderWidth, w / 2 - borderWidth / 2, borderWidth), new Rectangle(borderWidth * 2, 0, borderWidth / 2, borderWidth), bgc);
            // top right
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X + w / 2, (int)position.Y - borderWidth, borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, 0, borderWidth, borderWidth), bgc);

            // left
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2 - borderWidth, (int)position.Y, borderWidth, h), new Rectangle(0, borderWidth, borderWidth, borderWidth), bgc);
            // center
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2, (int)position.Y, w, h), new Rectangle(borderWidth, borderWidth, borderWidth, borderWidth), bgc);
            // right
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X + w / 2, (int)position.Y, borderWidth, h), new Rectangle(_bg.Width - borderWidth, borderWidth, borderWidth, borderWidth), bgc);

            // bottom left
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2 - borderWidth, (int)position.Y + h, borderWidth, borderWidth), new Rectangle(0, _bg.Height - borderWidth, borderWidth, borderWidth), bgc);
            // bottom
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X - w / 2, (int)position.Y + h, w, borderWidth), new Rectangle(borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), bgc);
            // bottom right
            _spriteBatch.Draw(_bg, new Rectangle((int)position.X + w / 2, (int)position.Y + h, borderWidth, borderWidth), new Rectangle(_bg.Width - borderWidth, _bg.Height - borderWidth, borderWidth, borderWidth), bgc);

            // Draw title
            _menuTitle.Draw(_spriteBatch, new Vector2((int)(position.X - w / 2 - borderWidth / 2), position.Y - (borderWidth / 2)), _menuTitleText);

            // ~~~~~~~~~~~~~~ Draw the inner panel ~~~~~~~~~~~~~~
            float innerH = _calculatedHeight - (itemText.GetHeight() * _verticalSpacing * 2);
            // The plate is two line steps shorter than the outer content: 384 - 96 = 288, plus 26
            // padding, gives 314.
            int innerHeight = (int)innerH + (heightPad * 2);
            int innerWidth = (w + 20);
            // Moves down by one line step minus 10, where 43/2 = 21 and 21/2 = 10 in integer math.
            // The subtraction after the plate restores position for later use.
            position.Y += (itemText.GetHeight() * _verticalSpacing) - (borderWidth / 2) / 2;

            // The plate is a nine-slice built from 20-pixel tiles at the corners and edges of
            // _bgInner, with the center stretched.
            int innerBorderWidth = 20;
            // top left
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2 - innerBorderWidth, (int)position.Y - innerBorderWidth, innerBorderWidth, innerBorderWidth), new Rectangle(0, 0, innerBorderWidth, innerBorderWidth), bgc);
            // top
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2, (int)position.Y - innerBorderWidth, innerWidth, innerBorderWidth), new Rectangle(innerBorderWidth, 0, innerBorderWidth, innerBorderWidth), bgc);
           // top right
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X + innerWidth / 2, (int)position.Y - innerBorderWidth, innerBorderWidth, innerBorderWidth), new Rectangle(_bgInner.Width - innerBorderWidth, 0, innerBorderWidth, innerBorderWidth), bgc);

            // left
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2 - innerBorderWidth, (int)position.Y, innerBorderWidth, innerHeight), new Rectangle(0, innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);
            // center
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2, (int)position.Y, innerWidth, innerHeight), new Rectangle(innerBorderWidth, innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);
            // right
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X + innerWidth / 2, (int)position.Y, innerBorderWidth, innerHeight), new Rectangle(_bgInner.Width - innerBorderWidth, innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);

            // bottom left
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2 - innerBorderWidth, (int)position.Y + innerHeight, innerBorderWidth, innerBorderWidth), new Rectangle(0, _bgInner.Height - innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);
            // bottom
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X - innerWidth / 2, (int)position.Y + innerHeight, innerWidth, innerBorderWidth), new Rectangle(innerBorderWidth, _bgInner.Height - innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);
            // bottom right
            _spriteBatch.Draw(_bgInner, new Rectangle((int)position.X + innerWidth / 2, (int)position.Y + innerHeight, innerBorderWidth, innerBorderWidth), new Rectangle(_bgInner.Width - innerBorderWidth, _bgInner.Height - innerBorderWidth, innerBorderWidth, innerBorderWidth), bgc);


            position.Y -= (itemText.GetHeight() * _verticalSpacing) - (borderWidth / 2) / 2;
            // ^^^^^^^^^^^^^^ Draw the inner panel ^^^^^^^^^^^^^^

            base.Draw(gameTime);

            // my new magic number...
            Vector2 itemPos = new Vector2(Resolution.VirtualWidth / 2 - (_calculatedWidth / 2) + (_selection.Width / 2), Resolution.VirtualHeight / 2 + _verticalOffset  + (itemText.GetHeight() * _verticalSpacing / 2) + (borderWidth / 2) / 2 + heightPad);

            // Text starts at the panel's left text edge plus half the dot width. Its Y is the
            // center plus offset, half a step, 10 and the 13-pixel pad. itemPos.Y only grows
            // through the loop, so entries stack downward in array order.
            for (int i = 0; i < _menuItems.Length; i++)
            {
                string[] p = _menuItems[i].Split('|');
                string name = p[0];

                // If the item is the back option, draw it differently
                if (i == _menuItems.Length - 1)
                {

                    // The back option is pushed 23 pixels further down, away from the entries
                    // above it.
                    itemPos.Y += heightPad + 10;
                    // A white copy is drawn first, one pixel left and one down, so the main text
                    // drawn next sits over a shadow.
                    _letters2.Draw(_spriteBatch, new Vector2(itemPos.X - 1, itemPos.Y + 1), name, false, false, Color.White);
                    _letters2.Draw(_spriteBatch, itemPos, name);

                    // is item selected?
                    if (i == selectedIndex)
                    {
                        // The dot's origin is its center, so it is centered vertically on the line
                        // and placed one dot width left of the text, plus the oscillation offset.
                        _spriteBatch.Draw(_selection, new Vector2(itemPos.X - _selection.Width + _rand.GetOscillation(3, 2), itemPos.Y), null, null, new Vector2(_selection.Width / 2, _selection.Height / 2), 0, null, null, SpriteEffects.None, 0);
                    }
                }
                else
                {
                    // The name is drawn in the darker entry font at the current Y. Level and cost,
                    // when present, go on the following lines.
                    itemText.Draw(_spriteBatch, itemPos, name);
                    string level = p[1];
                    if (!string.IsNullOrEmpty(level) )
                    {
                        // Each optional line advances itemPos.Y first, so the dot later marks the
                        // last line drawn for the entry.
                        itemPos.Y += _verticalSpacing * itemText.GetHeight();
                        itemLevelText.Draw(_spriteBatch, itemPos, level);
                    }
                    string cost = p[2];
                    if ( !string.IsNullOrEmpty(cost))
                    {
                        itemPos.Y += _verticalSpacing * itemText.GetHeight();
                        itemCostText.Draw(_spriteBatch, itemPos, cost);
                    }

                    // is item selected?
                    if (i == selectedIndex)
                    {
                        _spriteBatch.Draw(_selection, new Vector2(itemPos.X - _selection.Width + _rand.GetOscillation(3, 2), itemPos.Y), null, null, new Vector2(_selection.Width / 2, _selection.Height / 2), 0, null, null, SpriteEffects.None, 0);
                    }

                    // An extra gap step follows an entry with a level only when the menu has more
                    // than two entries and the entry is not the one just before the back option.
                    if (_menuItems.Length > 2 && i != _menuItems.Length - 2 && (!string.IsNullOrEmpty(level)))
                    {
                        itemPos.Y += _verticalSpacing * itemText.GetHeight();
                    }
                }

                // Every entry, the back option included, ends by advancing one line step.
                itemPos.Y += _verticalSpacing * itemText.GetHeight();
            }
        }
    }
}
