/*
 * Shows a pop-up panel with an optional multi-line message above a MenuComponent2 button row,
 * optionally over a tinted full-screen backdrop. The panel slides up and fades in. Show and the
 * constructor set transitionOffset to 30, Update shrinks it, and Draw uses it both as a downward
 * shift and to compute the alpha. SelectedIndex reports -1 until the offset drops to 10% of its
 * maximum. LoadContent has to run before Draw, because _bg is only loaded there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Soccer.Helpers;

namespace Soccer.ScreenManagement
{

    class PopUpScreen : GameScreen
    {
        /// <summary>
        /// Size of each border slice, both as cut from the texture and as drawn on screen.
        /// </summary>
        private int _borderWidth = 20;//width of the borders on the pop-up

        /// <summary>
        /// Gets the screen that is "beneath" this one on the screen stack.
        /// </summary>
        public GameScreen PreviousScreen { get; set; }
        /// <summary>
        /// Returns -1 while the offset is above 3 (10% of 30), so no button index is reported
        /// during most of the slide.
        /// </summary>
        public int SelectedIndex {
            get
            {
                if (Math.Abs(transitionOffset) > MAX_TRANSITION_OFFSET * 0.1f)
                    return -1;
                return horizMenu.SelectedIndex;
            }
            set
            {
                horizMenu.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Starting slide distance in virtual pixels, and the divisor for the fade-in alpha.
        /// </summary>
        float MAX_TRANSITION_OFFSET = 30;

        MenuComponent2 horizMenu;
        Letters2 _letters2;
        Texture2D _bg;

        string _message;

        bool _backDrop;
        float transitionOffset;
        /// <summary>
        /// Subtracted from the panel's Y in Draw, so a positive value raises the panel.
        /// </summary>
        float initialVerticalOffset;

        public PopUpScreen(Game game, SpriteBatch spriteBatch, float verticalOffset = 0, string message = null, string[] menuItems = null, bool backDrop = true)
            : base(game, spriteBatch)
        {
            transitionOffset = MAX_TRANSITION_OFFSET;
            _backDrop = backDrop;
            initialVerticalOffset = verticalOffset;

            // A null menuItems gives the default Yes/No buttons.
            string[] menu = menuItems ?? new string[] {"Yes", "No"};
            _message = message;

            horizMenu = new MenuComponent2(game, spriteBatch, menu, 1.5f, false);
            Components.Add(horizMenu);

            _letters2 = new Letters2("KenVector-Future-Thin-45", new Color(45,73,94), 0.5f, 0.5f, false, true, null);
        }

        public override void Show()
        {
            transitionOffset = MAX_TRANSITION_OFFSET;
            base.Show();
        }

        public void LoadContent(ContentManager Content)
        {
            _bg = Content.Load<Texture2D>("all-assets/ui/panels/glassPanel_corners");
            _letters2.LoadContent(Content);
        }

        public void SetMessage(string message)
        {
            _message = message;
        }

        public override void Update(GameTime gameTime)
        {

            float timeScale = (float)gameTime.ElapsedGameTime.TotalSeconds*60;
            // Each 60 fps frame removes 20% of the remaining offset: 30, 24, 19.2, 15.36… It falls
            // below 3 after 11 frames. A frame longer than 5/60 s would push the value negative,
            // so Math.Max stops it at 0.
            transitionOffset = Math.Max(transitionOffset - 6 * timeScale * (transitionOffset / MAX_TRANSITION_OFFSET), 0);

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime) {
            float scale = 1.7f;

            float buttonsHeight = horizMenu.GetTotalHeight();
            int headerGap = _letters2.GetHeight();

            int maxLen = 0;
            List<string> allLines = new List<string>();
            // A null message adds no lines, so the panel holds only the header gaps and buttons.
            if (_message != null) {
                foreach (string line in _message.Split('\n'))
                {
                    allLines.Add(line);
                    if (line.Length > maxLen)
                    {
                        maxLen = line.Length;
                    }
                }
            }

            // The height is the scaled message lines, the button row, two header gaps and half a
            // line. For example, a line height of 20, 2 lines and 40 for the buttons give 68 + 40
            // + 40 + 10 = 158.
            int height = (int)(_letters2.GetHeight() * scale * allLines.Count + buttonsHeight + headerGap * 2 + _letters2.GetHeight() / 2);
            // The width comes from a character count, not from measured text: the longest line,
            // but at least 24 characters, plus 2.
            maxLen = MathHelper.Max(24, maxLen);
            int width = _letters2.GetWidth(maxLen + 2);//protect against overflow from too much text

            // center.Y is the panel's top. Subtracting height/2 centres the panel vertically,
            // transitionOffset pushes it down during the slide, and initialVerticalOffset raises
            // it.
            Vector2 center = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2 - height / 2 + transitionOffset - initialVerticalOffset);

            // The alpha rises from 0 at an offset of 30 to 1 at 0; an offset of 15 gives 0.5.
            Color color = Color.White * ((MAX_TRANSITION_OFFSET - transitionOffset) / MAX_TRANSITION_OFFSET);

            if (_backDrop)
            {
                // Stretches one source pixel of the panel texture over the whole virtual screen,
                // tinted half-transparent blue. The backdrop does not fade with the transition.
                spriteBatch.Draw(_bg,
                    new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight),
                    new Rectangle(_bg.Width / 2, 3, 1, 1), new Color(63, 124, 182) * 0.5f);
            }
            // A nine-slice with three pieces per row; the top row sits directly above center.Y.
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - _borderWidth), (int)(center.Y - _borderWidth), _borderWidth, _borderWidth),
                new Rectangle(0, 0, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)(center.Y - _borderWidth), width, _borderWidth),
                new Rectangle(_borderWidth, 0, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + width / 2), (int)(center.Y - _borderWidth), _borderWidth, _borderWidth),
                new Rectangle(_bg.Width - _borderWidth, 0, _borderWidth, _borderWidth), color);

            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - _borderWidth), (int)center.Y, _borderWidth, height),
                new Rectangle(0, _borderWidth, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)center.Y, width, height),
                new Rectangle(_borderWidth, _borderWidth, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + width / 2), (int)center.Y, _borderWidth, height),
                new Rectangle(_bg.Width - _borderWidth, _borderWidth, _borderWidth, _borderWidth), color);


            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2 - _borderWidth), (int)(center.Y + height), _borderWidth, _borderWidth),
                new Rectangle(0, _bg.Height - _borderWidth, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X - width / 2), (int)(center.Y + height), width, _borderWidth),
                new Rectangle(_borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), color);
            spriteBatch.Draw(_bg,
                new Rectangle((int)(center.X + width / 2), (int)(center.Y + height), _borderWidth, _borderWidth),
                new Rectangle(_bg.Width - _borderWidth, _bg.Height - _borderWidth, _borderWidth, _borderWidth), color);


            // The first line sits half a scaled line plus one header gap below the panel's top.
            Vector2 pos = new Vector2(center.X, center.Y + _letters2.GetHeight() * scale / 2 + headerGap);
            for (int i = 0; i < allLines.Count; i++)
            {
                _letters2.Draw(spriteBatch, pos, allLines[i]);
                pos.Y += _letters2.GetHeight() * scale;
            }

            // The button row is placed below the last drawn line, and its X is kept. Because this
            // is recomputed every Draw, the buttons follow the message layout and the slide.
            horizMenu.CenterPosition = new Vector2(horizMenu.CenterPosition.X, pos.Y + buttonsHeight / 2 - _letters2.GetHeight() * scale / 2 + headerGap);
            
            base.Draw(gameTime);
        }
    }
}
