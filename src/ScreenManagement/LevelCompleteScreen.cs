/*
 * Plays a staged level-complete animation, then shows a results panel with a menu. Update must be
 * called with the level's LocalData, and it advances four stages in order, each starting only once
 * the previous value has decayed below 0.05: the title words slide together, the panels rise and
 * fade in, each result value slides and fades in line by line, and then the coin counter climbs.
 * Draw reads those same fields to lay out panels and text, and Hide resets them so the next
 * showing replays from the start.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soccer.GameManagement;

namespace Soccer.ScreenManagement
{
    /// <summary>
    /// A screen shown when a level is completed
    /// </summary>
    class LevelCompleteScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Added to Components in the constructor; Draw sets its vertical centre each frame.
        /// </summary>
        private MenuComponent2 horizMenu;

        /// <summary>
        /// The selected index of the menu
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // Returns -1 while the panels are more than 10% away from their resting place (an
                // offset above 5 of 50), so callers see no selection during the slide.
                if (Math.Abs(transitionOffset) > this.MAX_TRANSITION_OFFSET * 0.1f)
                    return -1;

                return horizMenu.SelectedIndex;
            }
            set
            {
                horizMenu.SelectedIndex = value;

            }
        }

        /// <summary>
        /// _letters draws the title words and _letters2 the panel text and score; _scoreText is
        /// used only to measure the score's width when placing the coin.
        /// </summary>
        private Letters2 _letters;
        private Letters2 _letters2;
        private Letters2 _scoreText;

        private Texture2D coinTexture;

        private Texture2D _bg;
        private Texture2D _bg2;

        /// <summary>
        /// Border width, used doubled as the gap between panels in the layout.
        /// </summary>
        int _borderWidth = 20;

        string _message;

        /// <summary>
        /// Start values for the text-line, panel-slide and title-slide animations. Each animated
        /// value decays from its start toward 0, and (MAX - value) / MAX turns it into a 0 to 1
        /// fade.
        /// </summary>
        float MAX_TRANSITION_TEXT = 30;
        float MAX_TRANSITION_OFFSET = 50;
        float MAX_TRANSITION_OFFSET2 = 150;

        private bool _backDrop;

        /// <summary>
        /// One countdown per line of _message; Draw indexes it by message line, so its count must
        /// match the number of lines.
        /// </summary>
        List<float> transitionTimes = new List<float>();

        /// <summary>
        /// Animated part of the score: rises from 0 to CoinsCollected and is added to CoinsTotal
        /// when drawn.
        /// </summary>
        float coins = 0;

        /// <summary>
        /// Panel slide offset, decaying from 50; it also drives the panels' fade-in.
        /// </summary>
        float transitionOffset;
        /// <summary>
        /// Title slide offset, decaying from 150; panels and results are not drawn until it is near
        /// 0.
        /// </summary>
        float transitionOffset2;

        float panelVOffset = 0;

        /// <summary>
        /// Replaced on every Update; until the first call, Draw shows the values of a fresh
        /// LocalData.
        /// </summary>
        LocalData _localData = new LocalData();

        Randomizer _rand;

        #endregion Fields

        /// <summary>
        /// The level complete screen constructor
        /// </summary>
        public LevelCompleteScreen(Game game, SpriteBatch spriteBatch,
                            float verticalOffset = 0,
                            string[] menuItems = null,
                            bool backDrop = true)
            : base(game, spriteBatch)
        {
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;

            _backDrop = backDrop;

            coins = 0;

            _rand = new Randomizer(false);

            _message = "Collected:\nCompleted bonus:\nlevel bonus:\nboss bonus:\npotato bonus:";

            // The five message lines give five countdowns of 30.
            foreach (string s in _message.Split('\n'))
            {
                transitionTimes.Add(this.MAX_TRANSITION_TEXT);
            }

            // create the menu, if a menu was not supplied
            if (menuItems == null)
                menuItems = new string[] { "Continue", "Quit" };

            horizMenu = new MenuComponent2(game, spriteBatch, menuItems, 1.35f, false);

            Components.Add(horizMenu);

            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(45, 73, 94), 0.5f, 0.5f, false, true, null);

            _bg = game.Content.Load<Texture2D>(@"all-assets/ui/panels/glassPanel_cornerBL");
            _bg2 = game.Content.Load<Texture2D>(@"all-assets/ui/panels/glassPanel_cornerTR");

            _letters = new Letters2("TappyPlane-Yellow", Color.White, 0, 16f / 23f, true, true, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            _letters.LoadContent(game.Content);

            _letters2.LoadContent(game.Content);

            _scoreText = new Letters2("KenVector-Space", Color.White, 0.3f, 1.0f, false, false, "1234567890,.X+");
            _scoreText.LoadContent(game.Content);

            coinTexture = game.Content.Load<Texture2D>(@"all-assets/game/coin");
        }

        /// <summary>
        /// Returns every animation value to its start and rebuilds the countdowns, so the next
        /// showing replays the full sequence and the coin count starts again from 0.
        /// </summary>
        public override void Hide()
        {
            coins = 0;
            transitionOffset = MAX_TRANSITION_OFFSET;
            transitionOffset2 = MAX_TRANSITION_OFFSET2;

            transitionTimes.Clear();

            foreach (string s in _message.Split('\n'))
            {
                transitionTimes.Add(this.MAX_TRANSITION_TEXT);
            }

            base.Hide();
        }

        /// <summary>
        /// Does nothing; the screen is updated through the overload taking the local data.
        /// </summary>
        public override void Update(GameTime gameTime) { }

        public virtual void Update(GameTime gameTime, LocalData localData)
        {
            _localData = localData;

            _rand.Update(gameTime);

            // timeScale is 1 at 60 frames per second and 2 at 30, so each per-frame step below
            // covers the same amount of elapsed time.
            float timeScale = (float)gameTime.ElapsedGameTime.TotalSeconds * 60.0f;

            // Each step removes a fixed fraction of the current value, so the motion eases out: at
            // timeScale 1 the fraction is 20/150, taking 150 to 130 and then about 112.7, and it
            // falls below 0.05 after about 56 frames. Math.Max clamps a long frame that would
            // overshoot to exactly 0.
            transitionOffset2 = Math.Max(transitionOffset2 - 20 * timeScale * (transitionOffset2 / MAX_TRANSITION_OFFSET2), 0);

            if (Math.Abs(transitionOffset2) < 0.05)
            {
                // Starts only after the title has settled, removing 6/50 of the offset per 60 fps
                // frame: 50, 44, 38.72.
                transitionOffset = Math.Max(transitionOffset - 6 * timeScale * (transitionOffset / MAX_TRANSITION_OFFSET), 0);
            }

            if (Math.Abs(transitionOffset) < 0.05)
            {
                if (transitionTimes.Count > 0)
                {
                    // The first line's countdown loses a fifth per 60 fps frame: 30, 24, 19.2.
                    transitionTimes[0] = Math.Max(transitionTimes[0] - 6 * timeScale * (transitionTimes[0] / MAX_TRANSITION_TEXT), 0);

                    // Each later line starts only once the line before it is below 0.05; because
                    // the loop runs in index order, a line can start in the same frame its
                    // predecessor settles.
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
                // Coins count up only after the last line's countdown has settled.
                if (Math.Abs(transitionTimes[transitionTimes.Count - 1]) < 0.05)
                {
                    if (coins < _localData.CoinsCollected)
                    {
                        // One coin per 60 fps frame at any frame rate, stopping at CoinsCollected.
                        coins = Math.Min(coins + 1 * timeScale, _localData.CoinsCollected);
                    }
                }
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the menu screen
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // rightText must split into as many lines as _message, because the loop below indexes
            // rightParts by message line; both give five.
            string rightText = string.Format("{0} coins\n{1}%\nx{2}\nbanana\nstuff", _localData.CoinsCollected, _localData.PercentComplete, _localData.Level);
            string leftText = "TOTAL:";

            // panelVOffset is subtracted below, so -150 moves the whole panel group 150 units down
            // from vertical centre.
            panelVOffset = -150;

            Vector2 pos = new Vector2(Resolution.VirtualWidth / 2, 170);

            float fontScale = 1.7f;

            int menuHeight = (int)horizMenu.GetTotalHeight();
            // Half of 1.8 letter heights; this is the padding unit for every panel gap.
            int panelInset = (int)(this._letters2.GetHeight() * 1.8f / 2);

            int maxLettersLeft = 0;

            List<String> _messageParts = new List<string>();

            
            if (_message != null) {
                foreach (string s in _message.Split('\n'))
                {
                    _messageParts.Add(s);
                    if (s.Length > maxLettersLeft)
                    {
                        maxLettersLeft = s.Length;
                    }
                }
            }

            // For the current message the longest line has 16 characters, so 16 - 6 = 10 and the
            // floor of 27 characters applies.
            maxLettersLeft = MathHelper.Max(27, maxLettersLeft - 6);

            // The message panel is two insets narrower than the outer panel width computed below
            // from the same character count.
            int panelWidth = this._letters2.GetWidth(maxLettersLeft + 2) - panelInset * 2;
            // One row of 1.7 letter heights for each message line.
            int panelHeight = (int)(this._letters2.GetHeight() * fontScale * _messageParts.Count);

            int leftPanelWidth = this._letters2.GetWidth(leftText) + panelInset * 2;
            int leftPanelHeight = (int)(this._letters2.GetHeight() * fontScale * 1);


            int totalPanelWidth = this._letters2.GetWidth(maxLettersLeft + 2);

            // The panelInset terms cancel to an extra panelInset, so the total is the panel
            // heights plus 5 insets, the menu height and 2*_borderWidth.
            int totalHeight = panelHeight + leftPanelHeight + panelInset * 4 + menuHeight + _borderWidth * 2 + panelInset - panelInset / 2 + panelInset/2;
            // Fills the width left beside the TOTAL panel after the borders and insets that
            // separate them.
            int rightPanelWidth = totalPanelWidth - leftPanelWidth - _borderWidth * 2 - panelInset * 3 + panelInset/2;

            int rightPanelHeight = (int)(this._letters2.GetHeight() * fontScale);

            // Centres the group vertically, then adds transitionOffset so the group starts 50
            // units low and rises into place as the offset decays.
            Vector2 backPosition = new Vector2(Resolution.VirtualWidth / 2,
                                               Resolution.VirtualHeight / 2 - totalHeight / 2
                                               + transitionOffset - panelVOffset);

            Vector2 messagePanelPos = new Vector2(Resolution.VirtualWidth / 2, backPosition.Y + panelInset + panelInset/2);

            // X starts at the outer panel's left edge, steps in one inset and then half the TOTAL
            // panel's width; Y sits below the message panel by an inset plus two borders, minus
            // half an inset.
            Vector2 leftPanelPos = new Vector2(Resolution.VirtualWidth / 2 - totalPanelWidth /2 + leftPanelWidth/2 + panelInset,
                                          messagePanelPos.Y + panelHeight + panelInset + _borderWidth * 2 - panelInset/2
                );

            // Placed past the TOTAL panel's right side by two borders and half an inset, plus half
            // its own width.
            Vector2 rightPanelPos = new Vector2(leftPanelPos.X + leftPanelWidth / 2 + _borderWidth*2 + rightPanelWidth/2+panelInset/2, leftPanelPos.Y);

            if (_backDrop)
            {
                Panel.DrawBackdrop(spriteBatch, _bg);
            }
            // Fade tied to the slide: an offset of 50 gives alpha 0, 25 gives 0.5 and 0 gives full
            // white.
            Color color = Color.White*((MAX_TRANSITION_OFFSET-transitionOffset)/MAX_TRANSITION_OFFSET);

            // Panels and results appear only after the title slide has settled.
            if (Math.Abs(transitionOffset2) < 0.05)
            {
                Panel.Draw(spriteBatch, _bg, backPosition, _borderWidth, totalPanelWidth, totalHeight, color);
                Panel.Draw(spriteBatch, _bg2, messagePanelPos, _borderWidth, panelWidth, panelHeight, color);
                Panel.Draw(spriteBatch, _bg2, leftPanelPos, _borderWidth, leftPanelWidth, leftPanelHeight, color);
                Panel.Draw(spriteBatch, _bg2, rightPanelPos, _borderWidth, rightPanelWidth, rightPanelHeight, color);

                Vector2 position = new Vector2(backPosition.X, messagePanelPos.Y + _letters2.GetHeight() * fontScale / 2);

                int totalSpace = 50;

                string[] rightParts = rightText.Split('\n');
                for (int i = 0; i < _messageParts.Count; i++)
                {
                    _letters2.Draw(spriteBatch, new Vector2(position.X - (_letters2.GetWidth(_messageParts[i]))/2 + totalSpace, position.Y), _messageParts[i], false);

                    // Each value starts 15 units right of its final place (half a countdown of 30)
                    // and fully transparent, then slides left and fades in as its countdown falls.
                    _letters2.Draw(spriteBatch,
                        new Vector2(position.X + (_letters2.GetWidth(rightParts[i]))/2 + _letters2.GetWidth(1) + totalSpace + transitionTimes[i]*0.5f, position.Y),
                        rightParts[i],
                        false, false,
                        new Color(45, 73, 94)*((MAX_TRANSITION_TEXT-transitionTimes[i])/MAX_TRANSITION_TEXT));

                    position.Y += _letters2.GetHeight() * fontScale;
                }

                position = new Vector2(leftPanelPos.X, leftPanelPos.Y + _letters2.GetHeight() * fontScale / 2);
                _letters2.Draw(spriteBatch, position, leftText, false);

                position = new Vector2(rightPanelPos.X + coinTexture.Width / 4, rightPanelPos.Y + _letters2.GetHeight()*fontScale/2);

                // Shows CoinsTotal plus the whole coins counted so far; with CoinsTotal 100 and
                // CoinsCollected 20, it climbs from 100 to 120.
                string scoreText = string.Format("{0}", _localData.CoinsTotal + (int)coins);

                _letters2.Draw(spriteBatch, position, scoreText, false, false, null, 1.4f);

                // The coin is drawn at 0.7 scale about its centre, left of the score by half its
                // width plus half the score's width measured at scale 1.4.
                spriteBatch.Draw(
                    coinTexture,
                    new Vector2(position.X - coinTexture.Width / 2 - _scoreText.GetWidth(scoreText, 1.4f) / 2, position.Y),
                    null,
                    null,
                    new Vector2(coinTexture.Width / 2, coinTexture.Height / 2),
                    0,
                    new Vector2(0.7f,0.7f)
                );

                position = new Vector2(leftPanelPos.X, leftPanelPos.Y + leftPanelHeight + panelInset + _borderWidth);

                // Centres the menu below the TOTAL row, an inset and a border under it.
                this.horizMenu.CenterPosition = new Vector2(this.horizMenu.CenterPosition.X, position.Y + menuHeight / 2 + panelInset/2);
            }
            else
            {
                // Until the panels appear, the menu is parked one screen height above the top, out
                // of view.
                this.horizMenu.CenterPosition = new Vector2(this.horizMenu.CenterPosition.X, -Resolution.VirtualHeight);
            }

            // The title words start 75 units from their resting places, "Level" above and
            // "Complete" below, and close in as transitionOffset2 decays. Their scales change by
            // the _rand.GetOscillation value in opposite directions.
            _letters.Draw(spriteBatch, new Vector2(pos.X, pos.Y - transitionOffset2 * 0.5f), "Level", false, false, null, 1.0f + _rand.GetOscillation(1, 0.03f));
            _letters.Draw(spriteBatch, new Vector2(pos.X, pos.Y + 120 + transitionOffset2 * 0.5f), "Complete", false, false, null, 1.0f - _rand.GetOscillation(1, 0.03f) + 0.03f);

            base.Draw(gameTime);
        }
    }
}
