/*
 * Shows the end-of-run results: a title that slides in, a glass panel listing collected coins,
 * completion percentage and level, a TOTAL row that counts up, and a horizontal menu.
 * Update(GameTime, LocalData) runs a chained animation. transitionOffset2 eases to zero first,
 * then transitionOffset, then each entry of transitionTimes in turn, and only after the last one
 * settles does coins climb toward CoinsCollected. Draw reads the same values each frame to fade
 * and slide every element and to reposition the menu. Hide restores all animation state so the
 * next showing replays from the start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    class GameOverScreen : GameScreen
    {
        private MenuComponent2 horizMenu;
        /// <summary>
        /// _letters draws the large title with an uppercase-only glyph set, _letters2 draws all
        /// panel text, and _scoreText (digits and signs) is used here only to measure the total's
        /// width when placing the coin icon.
        /// </summary>
        private Letters2 _letters, _letters2, _scoreText;
        private int _borderWidth = 20;
        private Texture2D coinTexture;

        private Texture2D _bg, _bg2;
        private string _message;

        /// <summary>
        /// Starting values of the three eased quantities; Draw divides the current value by these
        /// maxima, so the same ratio sets both the slide distance and the fade alpha.
        /// </summary>
        private float MAX_TRANSITION_TEXT = 30f;
        private float MAX_TRANSITION_OFFSET = 50f;
        private float MAX_TRANSITION_OFFSET2 = 150f;

        private bool _backDrop;
        /// <summary>
        /// Animated count added to CoinsTotal in the TOTAL row; it starts at 0 and grows only after
        /// every stat line has appeared.
        /// </summary>
        private int coins;

        private float transitionOffset;
        private float transitionOffset2;
        private float panelVOffset;
        /// <summary>
        /// Holds one countdown per line of _message, in the same order; Draw indexes it by line, so
        /// it must have as many entries as the split message.
        /// </summary>
        private List<float> transitionTimes = new List<float>();
        private LocalData _localData;

        public int SelectedIndex
        {
            get
            {
                // Returns -1 while the panel is more than 10% of its travel from rest (offset
                // above 5), so a selection is not reported mid-animation.
                if (Math.Abs(transitionOffset) > MAX_TRANSITION_OFFSET*0.1f)
                    return -1;
                return horizMenu.SelectedIndex;
            }
            set { horizMenu.SelectedIndex = value; }
        }

        private Randomizer _rand;

        public GameOverScreen(Game game, SpriteBatch spriteBatch, float verticalOffset = 0, string[] menuItems = null, bool backDrop = true)
            : base(game, spriteBatch)
        {
            // Each Update call replaces this with the caller's instance; this one is read only if
            // Draw runs before the first Update.
            _localData = new LocalData();
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;
            _backDrop = backDrop;
            coins = 0;
            _rand = new Randomizer(false);
            _message = "Collected:\nCompleted bonus:\nlevel bonus:";
            // _message has three lines, so three countdowns are created, each starting at
            // MAX_TRANSITION_TEXT.
            foreach (var item in _message.Split(new char[]{'\n'}))
            {
                transitionTimes.Add(MAX_TRANSITION_TEXT);
            }

            string[] menuItemsTemp = menuItems ?? new []
            {
                "Try Again",
                "Shop",
                "Quit"
            };
            horizMenu = new MenuComponent2(game, spriteBatch, menuItemsTemp, 1.35f, false);
            Components.Add(horizMenu);

            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(45, 73, 94), 0.5f, 0.5f, false, true);
            _bg = game.Content.Load<Texture2D>("all-assets/ui/panels/glassPanel_cornerBL");
            _bg2 = game.Content.Load<Texture2D>("all-assets/ui/panels/glassPanel_cornerTR");

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0f, 0.6956522f, true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            _letters.LoadContent(game.Content);
            _letters2.LoadContent(game.Content);

            _scoreText = new Letters2("KenVector-Space", Color.White, 0.3f, 1f, false, false, "1234567890,.X+");
            _scoreText.LoadContent(game.Content);
            coinTexture = game.Content.Load<Texture2D>("all-assets/game/coin");
        }

        public override void Hide()
        {
            coins = 0;
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;
            // Cleared and refilled rather than reset in place, so the list length again matches
            // the line count of _message.
            transitionTimes.Clear();
            foreach (var item in _message.Split(new char[] { '\n' }))
            {
                transitionTimes.Add(MAX_TRANSITION_TEXT);
            }
            base.Hide();
        }

        /// <summary>
        /// Does nothing; all animation lives in the overload that also takes LocalData, so the
        /// owner must call that one or the screen stays frozen.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

        }

        public virtual void Update(GameTime gameTime, LocalData localData)
        {
            _localData = localData;
            _rand.Update(gameTime);
            // timeScale is 1 at 60 frames per second. A 1/30 s frame gives 2, so each step doubles
            // and the speed per second stays the same.
            float timeScale = (float) gameTime.ElapsedGameTime.TotalSeconds*60;

            // Each step removes 20*timeScale*(value/max), which is proportional to what remains.
            // From 150 at timeScale 1 the first step removes 20 (leaving 130) and the next about
            // 17.3. The value therefore approaches zero without reaching it, which is why later
            // checks use < 0.05 rather than == 0.
            transitionOffset2 = Math.Max(transitionOffset2 - 20*timeScale*(transitionOffset2/MAX_TRANSITION_OFFSET2), 0);
            if (Math.Abs(transitionOffset2) < 0.05)
            {
                // The panel starts easing only once the title has settled, losing 12% of its
                // remaining offset per 60 fps frame.
                transitionOffset = Math.Max(transitionOffset - 6 * timeScale * (transitionOffset / MAX_TRANSITION_OFFSET), 0);
            }

            if (Math.Abs(transitionOffset) < 0.05)
            {
                if (transitionTimes.Count > 0)
                {
                    // The first line eases once the panel is at rest. Each later line waits until
                    // the one before it is under 0.05, giving a staggered reveal down the list.
                    transitionTimes[0] = Math.Max(transitionTimes[0] - 6 * timeScale * (transitionTimes[0] / MAX_TRANSITION_TEXT), 0);
                    for (int i = 1; i < transitionTimes.Count; i++)
                    {
                        if (Math.Abs(transitionTimes[i - 1]) < 0.05)
                        {
                            transitionTimes[i] = Math.Max(transitionTimes[i] - 6 * timeScale * (transitionTimes[i] / MAX_TRANSITION_TEXT), 0);
                        }
                    }
                }
            }

            if (transitionTimes.Count > 0)
            {
                if (Math.Abs(transitionTimes.Last()) < 0.05)
                {
                    // Counting starts only after the last stat line has settled, adding timeScale
                    // truncated to an int (1 per frame at 60 fps).
                    if (coins < _localData.CoinsCollected)
                    {
                        coins += (int)(1f * timeScale);
                    }
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Values line up by index with the three lines of _message: coin count, percent, and
            // level prefixed with x.
            string messageText = String.Format("{0} coins\n{1}%\nx{2}", _localData.CoinsCollected, _localData.PercentComplete, _localData.Level);
            string totalText = "TOTAL:";

            // This negative value is subtracted in the panel's Y position, so the whole layout
            // sits 150 units below the vertical centre.
            panelVOffset = -150;
            Vector2 centerPos = new Vector2(Resolution.VirtualWidth / 2, 170);

            float fontScale = 1.7f;

            int menuHeight = (int)horizMenu.GetTotalHeight();
            int indent = (int)((_letters2.GetHeight() * 1.8f) / 2);

            int maxWordLength = 0;
            List<string> words = new List<string>();
            if (_message != null)
            {
                string[] lines = _message.Split(new[] {'\n'});

                foreach (var line in lines)
                {
                    words.Add(line);
                    if (line.Length > maxWordLength)
                        maxWordLength = line.Length;
                }
            }

            // Width is based on at least 27 characters. With the current message the longest line,
            // 'Completed bonus:', has 16, and 16 - 6 = 10, so 27 is used.
            maxWordLength = MathHelper.Max(27, maxWordLength - 6);

            // GetWidth here takes a character count; the inner stat panel is two indents narrower
            // than the outer panel.
            int maxHorizPanelWidth = _letters2.GetWidth(maxWordLength + 2) - indent*2;
            #region Calculating panels sizes

            // One fontScale-spaced row per message line.
            int totalVerticalPanelHeight = (int)(_letters2.GetHeight() * fontScale * words.Count);

            int leftPanelWidth = _letters2.GetWidth(totalText, 1f) + indent * 2;
            int horizPanelHeight = (int)(_letters2.GetHeight() * fontScale);

            int totalPanelWidth = _letters2.GetWidth(maxWordLength + 2);
            // The outer panel holds the stat lines, the TOTAL row, the menu, two borders and indent
            // padding; the indent - indent/2 + indent/2 terms add up to one indent.
            int totalHeight = totalVerticalPanelHeight + horizPanelHeight + indent * 4 + menuHeight + _borderWidth * 2 + indent - indent/2 + indent/2;

            // The right panel gets the outer width left over after the TOTAL label panel, two
            // border widths, and two and a half indents of gap.
            int rightPanelWidth = totalPanelWidth - leftPanelWidth - _borderWidth*2 - indent*3 + indent /2;
            int rightPanelHeight = (int)(_letters2.GetHeight() * fontScale);
            #endregion

            #region Calculating panels positions

            // transitionOffset starts at 50, so the panel first appears 50 units lower and rises
            // as the offset eases to zero.
            Vector2 totalPanelPos = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2 - (totalHeight / 2) + transitionOffset - panelVOffset);
            Vector2 horizPanelPos = new Vector2(Resolution.VirtualWidth / 2, totalPanelPos.Y + indent + indent / 2);
            Vector2 leftPanelPos = new Vector2((Resolution.VirtualWidth / 2 - totalPanelWidth / 2 + leftPanelWidth / 2) + indent, horizPanelPos.Y + totalVerticalPanelHeight + indent + _borderWidth * 2 - indent / 2);
            Vector2 rightPanelPos = new Vector2(leftPanelPos.X + leftPanelWidth / 2 + _borderWidth*2 + rightPanelWidth/2 + indent/2, leftPanelPos.Y);

            #endregion
            if (_backDrop)
            {
                Panel.DrawBackdrop(spriteBatch, _bg);
            }
            // Alpha rises from 0 at offset 50 to 1 at rest; for example, offset 25 gives 0.5.
            Color c = Color.White * ((MAX_TRANSITION_OFFSET - transitionOffset) / MAX_TRANSITION_OFFSET);
            if (Math.Abs(transitionOffset2) < 0.05)
            {
                Panel.Draw(spriteBatch, _bg, totalPanelPos, _borderWidth, totalPanelWidth, totalHeight, c);
                Panel.Draw(spriteBatch, _bg2, horizPanelPos, _borderWidth, maxHorizPanelWidth, totalVerticalPanelHeight, c);
                Panel.Draw(spriteBatch, _bg2, leftPanelPos, _borderWidth, leftPanelWidth, horizPanelHeight, c);
                Panel.Draw(spriteBatch, _bg2, rightPanelPos, _borderWidth, rightPanelWidth, rightPanelHeight, c);

                Vector2 pos = new Vector2(totalPanelPos.X, horizPanelPos.Y + (_letters2.GetHeight() * fontScale / 2));
                int totalSpace = 50;
                var messageSplit = messageText.Split(new char[] { '\n' });
                for (int i = 0; i < words.Count; i++)
                { 
                    // Labels are centred by half their width around pos.X plus totalSpace (50).
                    // Values are pushed right of that by half their width plus one character. Each
                    // value also starts transitionTimes[i]*0.5 units further right and fades in
                    // with the same countdown. messageSplit needs at least words.Count entries,
                    // which holds while both strings have three lines.
                    _letters2.Draw(spriteBatch, new Vector2(pos.X - _letters2.GetWidth(words[i], 1f)/2f + totalSpace, pos.Y), words[i], false, false, null, 1f);
                    _letters2.Draw(spriteBatch, new Vector2(pos.X + _letters2.GetWidth(messageSplit[i], 1f)/2f + _letters2.GetWidth(1) + totalSpace + transitionTimes[i] * 0.5f, pos.Y), messageSplit[i], false, false, new Color(45,73,94) * ((MAX_TRANSITION_TEXT-transitionTimes[i])/MAX_TRANSITION_TEXT), 1f);
                    pos.Y += _letters2.GetHeight() * fontScale;
                }

                pos = new Vector2(leftPanelPos.X, leftPanelPos.Y + _letters2.GetHeight() * fontScale / 2);
                _letters2.Draw(spriteBatch, pos, totalText, false, false, null, 1f);
                pos = new Vector2(rightPanelPos.X + coinTexture.Width/4, rightPanelPos.Y + _letters2.GetHeight() * fontScale / 2);
                // Shows CoinsTotal plus the animated coins, so the total counts up from CoinsTotal
                // toward CoinsTotal + CoinsCollected.
                string text = String.Format("{0}", _localData.CoinsTotal + coins);
                _letters2.Draw(spriteBatch, pos, text, false, false, null, 1.4f);
                // The icon is drawn with a centred origin at 0.7 scale and placed to the left of
                // the number, using the number's width at 1.4 scale.
                spriteBatch.Draw(coinTexture, new Vector2(pos.X - coinTexture.Width / 2 - _scoreText.GetWidth(text, 1.4f) / 2, pos.Y), null, null, new Vector2(coinTexture.Width / 2, coinTexture.Height / 2), 0f, new Vector2(0.7f, 0.7f), null, SpriteEffects.None, 0f);

                pos = new Vector2(leftPanelPos.X, leftPanelPos.Y + horizPanelHeight + indent + _borderWidth);
                // Places the menu centre half its height (plus half an indent) below a point one
                // border and one indent under the TOTAL row.
                horizMenu.CenterPosition = new Vector2(horizMenu.CenterPosition.X, pos.Y + (menuHeight / 2) + indent/2);
            }
            else
            {
                // While the title is still sliding, no panel is drawn and the menu is moved a full
                // screen height above the top edge.
                horizMenu.CenterPosition = new Vector2(horizMenu.CenterPosition.X, -Resolution.VirtualHeight);
            }

            //text
            _letters.Draw(spriteBatch, new Vector2(centerPos.X, centerPos.Y - transitionOffset2 * 0.5f), "Game", false, false, null,
                1f + _rand.GetOscillation(1f, 0.03f));
            // 'Game' starts 75 units (150 * 0.5) above its rest point and 'Over' 75 below, so the
            // pair closes in as transitionOffset2 eases. 'Over' subtracts the same oscillation
            // that 'Game' adds, plus 0.03, so the two words pulse in opposite phase.
            _letters.Draw(spriteBatch, new Vector2(centerPos.X, centerPos.Y + 120 + transitionOffset2 * 0.5f), "Over", false, false, null,
                1f - _rand.GetOscillation(1f, 0.03f) + 0.03f);
            base.Draw(gameTime);
        }
    }
}
