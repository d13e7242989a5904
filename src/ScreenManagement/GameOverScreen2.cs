/*
 * Shows a simpler game-over screen. The title words slide together, then a hand-drawn nine-slice
 * glass panel with a one-line message fades and rises, with a two-item menu placed beneath the
 * message. Two coin rows are drawn at screen centre. Update eases transitionOffset2 first and only
 * then transitionOffset, each by a step proportional to what remains. Draw reads both values every
 * frame to place, fade or hide elements. Hide resets both offsets so the sequence replays, and
 * SelectedIndex reports -1 until the panel is nearly at rest.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soccer.GameManagement;
using Game = Microsoft.Xna.Framework.Game;

namespace Soccer.ScreenManagement
{
    class GameOverScreen2 : GameScreen
    {
        private MenuComponent2 horizMenu;
        private Letters2 _letters, _letters2, _scoreText;
        private int _borderWidth = 20;
        private Texture2D coinTexture;

        private Texture2D _bg;
        private string _message;

        /// <summary>
        /// Starting values for the title slide and the panel slide; Draw divides transitionOffset
        /// by its maximum to get the panel's alpha.
        /// </summary>
        private float MAX_TRANSITION_OFFSET = 50f;
        private float MAX_TRANSITION_OFFSET2 = 150f;
        private float transitionOffset;
        private float transitionOffset2;
        private bool _backDrop;
        /// <summary>
        /// Reassigned to -250 on every Draw; because it is subtracted, the panel sits 250 units
        /// below the vertical centre.
        /// </summary>
        private float initialVerticalOffset;

        public int SelectedIndex
        {
            get
            {
                // Reports -1 while the panel offset is above 5, which is 10% of its 50-unit
                // travel.
                if (Math.Abs(transitionOffset) > MAX_TRANSITION_OFFSET*0.1f)
                    return -1;
                return horizMenu.SelectedIndex;
            }
            set { horizMenu.SelectedIndex = value; }
        }

        private Randomizer _rand;

        public GameOverScreen2(Game game, SpriteBatch spriteBatch, float verticalOffset = 0, string[] menuItems = null, bool backDrop = true)
            : base(game, spriteBatch)
        {
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;
            _backDrop = backDrop;
            _rand = new Randomizer(false);
            // A single line, so the layout below works with one text row.
            _message = "You have died :(";

            string[] menuItemsTemp = menuItems ?? new []
            {
                "Try Again",
                "Quit"
            };
            horizMenu = new MenuComponent2(game, spriteBatch, menuItemsTemp, 1.5f, false);
            Components.Add(horizMenu);

            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(45, 73, 94), 0.5f, 0.5f, false, true);
            // Only this corner texture is loaded. The backdrop stretches one texel of it, and the
            // nine-slice draws cut all corners and edges from it.
            _bg = game.Content.Load<Texture2D>("all-assets/ui/panels/glassPanel_cornerTL");

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0f, 0.6956522f, true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            _letters.LoadContent(game.Content);
            _letters2.LoadContent(game.Content);

            _scoreText = new Letters2("KenVector-Space", Color.White, 0.3f, 1f, false, false, "1234567890,.X+");
            _scoreText.LoadContent(game.Content);
            coinTexture = game.Content.Load<Texture2D>("all-assets/game/coin");
        }

        public override void Hide()
        {
            // Only the offsets are reset; _rand keeps running, so the title's oscillation phase
            // carries over between showings.
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;
            base.Hide();
        }

        public override void Update(GameTime gameTime)
        {
            _rand.Update(gameTime);
            // Equals 1 at 60 fps, so the easing speed per second does not depend on frame rate.
            float timeScale = (float) gameTime.ElapsedGameTime.TotalSeconds*60;

            // Removes 20*timeScale*(value/150) per step: 150 becomes 130, then about 112.7, and so
            // on. The decay approaches zero geometrically, so readiness is tested with < 0.05.
            transitionOffset2 = Math.Max(transitionOffset2 - 20*timeScale*(transitionOffset2/MAX_TRANSITION_OFFSET2), 0);
            if (Math.Abs(transitionOffset2) < 0.05)
            {
                // The panel waits until the title has settled, then loses 12% of its remaining
                // offset per 60 fps frame.
                transitionOffset = Math.Max(transitionOffset - 6 * timeScale * (transitionOffset / MAX_TRANSITION_OFFSET), 0);
            }
            
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            initialVerticalOffset = -250f;
            Vector2 centerPos = new Vector2(Resolution.VirtualWidth / 2, 170);

            float fontScale = 1.7f;
            
            float menuHeight = horizMenu.GetTotalHeight();
            
            int maxWordLength = 0;
            List<string> words = new List<string>();
            if (_message != null)
            {
                string[] lines = _message.Split(new []{'\n'});
                foreach (var line in lines)
                {
                    words.Add(line);
                    if (line.Length > maxWordLength)
                        maxWordLength = line.Length;
                }
            }
            // Panel body height is one fontScale row per message line, plus the menu height, plus
            // two and a half unscaled line heights of padding.
            int messageHeight = (int) (_letters2.GetHeight()*fontScale * words.Count + menuHeight + (_letters2.GetHeight() *2) + (_letters2.GetHeight() /2));

            // 'You have died :(' has 16 characters, and 16 - 6 = 10, so the 24-character minimum
            // sets the width.
            maxWordLength = MathHelper.Max(24, maxWordLength - 6);
            int panelWidth = _letters2.GetWidth(maxWordLength + 2);

            // Starts 50 units lower (transitionOffset) and rises into place as that offset eases.
            Vector2 panelPos = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight/2 - (messageHeight /2) + transitionOffset - initialVerticalOffset);

            // Alpha is 0 while the offset is 50 and 1 at rest; offset 25 gives 0.5.
            Color c = Color.White * ((MAX_TRANSITION_OFFSET - transitionOffset) / MAX_TRANSITION_OFFSET);
            if (_backDrop)
            {
                // Stretches the single texel at (Width/2, 3) over the whole virtual screen, tinted
                // blue at half alpha.
                spriteBatch.Draw(_bg, new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight), new Rectangle(_bg.Width/2, 3, 1, 1), new Color(63, 124, 182) * 0.5f);
            }
            if (Math.Abs(transitionOffset2) < 0.05)
            {
                // The nine draws below build a nine-slice panel: corners stay _borderWidth square,
                // edges stretch along one axis, and the centre stretches both ways. The source
                // rectangles assume the texture is at least 2*_borderWidth in each dimension.
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2 - _borderWidth), (int)(panelPos.Y - _borderWidth), _borderWidth, _borderWidth), new Rectangle(0, 0, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2), (int)(panelPos.Y - _borderWidth), panelWidth, _borderWidth), new Rectangle(_borderWidth, 0, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X + panelWidth / 2), (int)(panelPos.Y - _borderWidth), _borderWidth, _borderWidth), new Rectangle(_bg.Width - _borderWidth, 0, _borderWidth, _borderWidth), c);

                // The middle row spans messageHeight starting at panelPos.Y. The top row sits
                // _borderWidth above it and the bottom row starts at panelPos.Y + messageHeight,
                // so the drawn height is messageHeight + 2*_borderWidth.
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2 - _borderWidth), (int)(panelPos.Y), _borderWidth, messageHeight), new Rectangle(0, _borderWidth, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2), (int)(panelPos.Y), panelWidth, messageHeight), new Rectangle(_borderWidth, _borderWidth, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X + panelWidth / 2), (int)(panelPos.Y), _borderWidth, messageHeight), new Rectangle(_bg.Width - _borderWidth, _borderWidth, _borderWidth, _borderWidth), c);

                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2 - _borderWidth), (int)(panelPos.Y + messageHeight), _borderWidth, _borderWidth), new Rectangle(0, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X - panelWidth / 2), (int)(panelPos.Y + messageHeight), panelWidth, _borderWidth), new Rectangle(_borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);
                spriteBatch.Draw(_bg, new Rectangle((int)(panelPos.X + panelWidth / 2), (int)(panelPos.Y + messageHeight), _borderWidth, _borderWidth), new Rectangle(_bg.Width - _borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), c);

                // The first text row starts half a scaled line plus one unscaled line below the
                // panel top.
                Vector2 pos = new Vector2(panelPos.X, panelPos.Y + (_letters2.GetHeight() * fontScale / 2) + _letters2.GetHeight());
                for (int i = 0; i < words.Count; i++)
                {
                    _letters2.Draw(spriteBatch, pos, words[i], false, false, null, 1f);
                    pos.Y += _letters2.GetHeight()*fontScale;
                }
                
                // pos.Y has already advanced one scaled row past the last text line. The menu
                // centre is then pulled back half a scaled row, pushed down one line height, and
                // offset by half the menu height.
                horizMenu.CenterPosition = new Vector2(horizMenu.CenterPosition.X, pos.Y + (menuHeight/2) - (_letters2.GetHeight() * fontScale / 2) + _letters2.GetHeight());
            }
            else
            {
                // Until the title settles, the menu is moved a full screen height above the top
                // edge.
                horizMenu.CenterPosition = new Vector2(horizMenu.CenterPosition.X, -Resolution.VirtualHeight);
            }

            // The value shown in both coin rows below.
            int coins = 200000;

            // The format string has no placeholders, so the result is the concatenation itself,
            // for example 'x200000'.
            string text = String.Format("x" + coins, new object[] {});
            // Centred by subtracting half the text's measured width. The coin icon, drawn with a
            // centred origin at 0.7 scale, sits directly to its left.
            _scoreText.Draw(spriteBatch, new Vector2(Resolution.VirtualWidth / 2 - _scoreText.GetWidth(text)/2, Resolution.VirtualHeight / 2), text, false, false, null, 1.1f);
            spriteBatch.Draw(coinTexture, new Vector2(Resolution.VirtualWidth / 2 - coinTexture.Width /2 - _scoreText.GetWidth(text) / 2, Resolution.VirtualHeight / 2), null, null, new Vector2(coinTexture.Width/2,coinTexture.Height/2), 0f, new Vector2(0.7f, 0.7f), null, SpriteEffects.None, 0f);

            text = String.Format("+" + coins, new object[] { });
            // The second row sits two _scoreText heights below the first.
            _scoreText.Draw(spriteBatch, new Vector2(Resolution.VirtualWidth / 2 - _scoreText.GetWidth(text) / 2, Resolution.VirtualHeight / 2 + _scoreText.GetHeight() *2), text, false, false, null, 1.1f);
            spriteBatch.Draw(coinTexture, new Vector2(Resolution.VirtualWidth / 2 - coinTexture.Width / 2 - _scoreText.GetWidth(text) / 2, Resolution.VirtualHeight / 2 + _scoreText.GetHeight() * 2), null, null, new Vector2(coinTexture.Width / 2, coinTexture.Height / 2), 0f, new Vector2(0.7f, 0.7f), null, SpriteEffects.None, 0f);


            //text
            _letters.Draw(spriteBatch, new Vector2(centerPos.X, centerPos.Y - transitionOffset2 * 0.5f), "Game", false, false, null,
                1f + _rand.GetOscillation(1f, 0.03f));
            // 'Game' starts 75 units above rest and 'Over' 75 below, and they meet as
            // transitionOffset2 reaches zero. Their scales take the oscillation with opposite
            // signs, so the words pulse out of phase.
            _letters.Draw(spriteBatch, new Vector2(centerPos.X, centerPos.Y + 120 + transitionOffset2 * 0.5f), "Over", false, false, null,
                1f - _rand.GetOscillation(1f, 0.03f) + 0.03f);
            base.Draw(gameTime);
        }
    }
}
