/*
 * Draws a horizontal row of menu items, each inside its own nine-piece panel, and moves the
 * selection left or right from input. Update polls SelectRight and SelectLeft between the
 * InputHandler's UpdateBefore and UpdateAfter calls, wrapping at both ends. Draw first recomputes
 * the row's start from CenterPosition and the widest item, then lays the items out left to right.
 * GetTotalWidth depends on a width that is only measured during Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soccer.Helpers;

namespace Soccer.ScreenManagement
{
    /// <summary>
    /// This is a game component that implements IUpdateable.
    /// </summary>
    public class MenuComponent2 : Microsoft.Xna.Framework.DrawableGameComponent
    {
        string[] _menuItems;
        int selectedIndex;
        /// <summary>
        /// The setter clamps instead of wrapping: -1 becomes 0, and any value past the end becomes
        /// the last index.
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
        float _calculatedWidth = 0;
        float _calculatedHeight = 0;
        float _horizontalSpacing;
        int _borderWidth = 20;
        float _longestWidth;
        public Vector2 CenterPosition { get; set; }
        Vector2 drawPosition;

        Game _game;
        SpriteBatch _spriteBatch;

        InputHandler ih = new InputHandler();

        Texture2D _bg;

        Letters2 _letters2;
        public MenuComponent2(Game game, SpriteBatch spriteBatch, string[] menuItems, float horizontalSpacing, bool horizontalMenu = false)
            : base(game)
        {
            _horizontalSpacing = horizontalSpacing;
            _game = game;
            _spriteBatch = spriteBatch;
            _menuItems = menuItems;
            _letters2 = new Letters2("KenVector-Future-Thin-45", Color.White, .4f, .45f, false, true);
            _letters2.LoadContent(game.Content);
            _bg = game.Content.Load<Texture2D>("all-assets/ui/panels/glassPanel_projection");
            // The starting center has Y at minus the full virtual height, so the row sits above
            // zero until a caller sets CenterPosition.
            CenterPosition = new Vector2(Resolution.VirtualWidth / 2, -Resolution.VirtualHeight);
        }

        public override void Update(GameTime gameTime)
        {
            ih.UpdateBefore();
            // Right from the last item wraps to 0, and left from 0 wraps to the last item.
            if (ih.PollActionPressed(InputHandler.InputActions.SelectRight))
            {
                selectedIndex++;
                if (selectedIndex == _menuItems.Length)
                    selectedIndex = 0;
            }
            if (ih.PollActionPressed(InputHandler.InputActions.SelectLeft))
            {
                selectedIndex--;
                if (selectedIndex < 0)
                    selectedIndex = _menuItems.Length - 1;
            }

            _letters2.Update(gameTime);
            base.Update(gameTime);
            ih.UpdateAfter();
        }

        /// <summary>
        /// Runs at the start of every Draw because Draw shifts drawPosition as it lays items out.
        /// The longest item is chosen by character count with a five-character floor, so short
        /// labels still get a minimum slot width.
        /// </summary>
        private void updateDrawPosition()
        {
            drawPosition = CenterPosition;
            bool isEven = _menuItems.Length % 2 == 0;
            string longestItem = "abcde";
            foreach (string item in _menuItems)
            {
                if (item.Length > longestItem.Length)
                {
                    longestItem = item;
                }
            }
            // Adding an int to a string appends its digits, so the measured text gains a trailing
            // "4" and every slot is one character wider than the longest label.
            longestItem += 4;
            _longestWidth = _letters2.GetWidth(longestItem);

            // n / 2 is integer division. Take width 100 and spacing 2.5, a slot step of 250. For 3
            // items, X ends at center − 100 − 150 = center − 250, so the items land at −250, 0 and
            // +250. For 4 items, X ends at center − 200 − 300 + 125 = center − 375, giving −375,
            // −125, +125 and +375. In both cases the first slot sits (n − 1) / 2 steps left of
            // center.
            drawPosition.X = drawPosition.X - _menuItems.Length / 2 * _longestWidth;
            if (isEven)
            {
                drawPosition.X = drawPosition.X - _menuItems.Length / 2 * _longestWidth * (_horizontalSpacing - 1) + _longestWidth * _horizontalSpacing / 2;

            }
            else
            {
                drawPosition.X = drawPosition.X - _menuItems.Length / 2 * _longestWidth * (_horizontalSpacing - 1);

            }
        }

        public float GetTotalHeight()
        {
            return _letters2.GetHeight() + _borderWidth * 2;
        }
        /// <summary>
        /// Uses _longestWidth, which only updateDrawPosition sets, so this returns 0 until the
        /// first Draw has run.
        /// </summary>
        public float GetTotalWidth()
        {
            return _longestWidth * _horizontalSpacing * _menuItems.Length;
        }

        public override void Draw(GameTime gameTime)
        {
            updateDrawPosition();

            for (int i = 0; i < _menuItems.Length; i++)
            {
                int height = _letters2.GetHeight();
                float width = _longestWidth;
                Vector2 drawPos = new Vector2(drawPosition.X, drawPosition.Y - height / 2);

                Color c = Color.White;
                // Corners are 20×20 tiles cut from the texture's corners, and the edges and middle
                // stretch the 20×20 tile beside them. The body is width × text height, centred on
                // drawPosition, with a border added on each side.
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2 - _borderWidth), (int)(drawPos.Y - _borderWidth), _borderWidth, _borderWidth), new Rectangle(0, 0, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2), (int)(drawPos.Y - _borderWidth), (int)width, _borderWidth), new Rectangle(_borderWidth, 0, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X + width / 2), (int)(drawPos.Y - _borderWidth), _borderWidth, _borderWidth), new Rectangle(_bg.Width - _borderWidth, 0, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2 - _borderWidth), (int)drawPos.Y, _borderWidth, height), new Rectangle(0, _borderWidth, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2), (int)drawPos.Y, (int)width, height), new Rectangle(_borderWidth, _borderWidth, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X + width / 2), (int)drawPos.Y, _borderWidth, height), new Rectangle(_bg.Width - _borderWidth, _borderWidth, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2 - _borderWidth), (int)(drawPos.Y + height), _borderWidth, _borderWidth), new Rectangle(0, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X - width / 2), (int)(drawPos.Y + height), (int)width, _borderWidth), new Rectangle(_borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);
                _spriteBatch.Draw(_bg, new Rectangle((int)(drawPos.X + width / 2), (int)(drawPos.Y + height), _borderWidth, _borderWidth), new Rectangle(_bg.Width - _borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);

                // Only the selected item is drawn with the last flag set to true.
                if (i == selectedIndex)
                    _letters2.Draw(_spriteBatch, drawPosition, _menuItems[i], false, true);
                else
                    _letters2.Draw(_spriteBatch, drawPosition, _menuItems[i], false, false);
                // Each slot center is one item width times the spacing factor to the right of the
                // previous one.
                drawPosition.X += _longestWidth * _horizontalSpacing;
            }

            base.Draw(gameTime);
        }
    }
}
