/*
 * Shows a Three, Two, One, Go countdown at screen centre before play begins. An enum state
 * advances each time a timer expires, and Draw chooses the word and its fade and scale from the
 * state and the fraction of time left. The opening Start state lasts half a step (0.35 s) and
 * draws nothing; each word then lasts 0.7 s, so FinishedCountDown turns true about 3.15 s in. Once
 * it is true, both Update and Draw do nothing.
 */
namespace Soccer
{
    // Every time the game starts, the player gets to prepare the game before starting
    // Includes Three, Two, One, and Go!
    public class StartCountDown
    {
        private Letters2 _letters;
        private float _timer;
        private float MaxCdRate = 0.7f;

        private enum CDState
        {
            Start,
            Three,
            Two,
            One,
            Go,
            End
        };
        /// <summary>
        /// Advanced by integer increment, so the enum members must stay in display order.
        /// </summary>
        private CDState state;

        public bool FinishedCountDown { get; set; }

        public StartCountDown()
        {
            state = CDState.Start;
            FinishedCountDown = false;
            // Half a step for the blank Start state before Three appears.
            _timer = MaxCdRate / 2;
            _letters = new Letters2(
                "TappyPlane-Blue",
                Microsoft.Xna.Framework.Color.White,
                0,
                0.6956522f,
                true,
                true,
                "ABCDEFGHIJKLMNOPQRSTUVWXYZ"
                );
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            _letters.LoadContent(Content);
        }

        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if(FinishedCountDown) { return; }
            // Clamping at 0 drops any frame overshoot, so each step lasts at least its full
            // duration.
            _timer = System.Math.Max(_timer - (float)gameTime.ElapsedGameTime.TotalSeconds, 0);
            if(_timer <= 0)
            {
                state += 1;
                _timer = MaxCdRate;
            }
            // The increment after Go lands on End, which is never drawn; this marks the countdown
            // as finished.
            if(state > CDState.Go)
            {
                FinishedCountDown = true;
            }

            _letters.Update(gameTime);
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            if(FinishedCountDown) { return; }
            Microsoft.Xna.Framework.Vector2 screenCenterVec = new Microsoft.Xna.Framework.Vector2(
                Resolution.VirtualWidth / 2,
                Resolution.VirtualHeight / 2);
            // Start and End fall through the switch, so nothing is drawn in them.
            switch(state)
            {
                case CDState.Three:
                    _letters.Draw(spriteBatch, 
                        screenCenterVec,
                        "Three",
                        false,
                        false,
                         Microsoft.Xna.Framework.Color.White * (0.5f + 0.5f * (_timer / MaxCdRate)),
                        1 - .1f * (_timer / MaxCdRate));
                    break;
                case CDState.Two:
                    _letters.Draw(spriteBatch, 
                        screenCenterVec, 
                        "Two", 
                        false,
                        false,
                        Microsoft.Xna.Framework.Color.White * (0.5f + 0.5f * (_timer / MaxCdRate)),
                        1 - .1f * (_timer / MaxCdRate));
                    break;
                case CDState.One:
                    _letters.Draw(spriteBatch, 
                        screenCenterVec, 
                        "One", 
                        false,
                        false,
                        Microsoft.Xna.Framework.Color.White * (0.5f + 0.5f * (_timer / MaxCdRate)),
                        1 - .1f * (_timer / MaxCdRate));
                    break;
                case CDState.Go:
                    // The Go word grows from scale 0.9 to 2.2; in its first 0.5 s it fades as the
                    // numbers do.
                    if(_timer > 0.2)
                    {
                        _letters.Draw(spriteBatch, 
                            screenCenterVec, 
                            "Go", 
                            false,
                            false,
                            Microsoft.Xna.Framework.Color.White * (0.5f + 0.5f * (_timer / MaxCdRate)),
                            2.2f - 1.3f * (_timer / MaxCdRate));
                    }
                    else
                    {
                        _letters.Draw(spriteBatch,
                            screenCenterVec,
                            "Go",
                            false,
                            false,
                            Microsoft.Xna.Framework.Color.White * (0.64285714f * (_timer / 0.2f)),
                            2.2f - 1.3f * (_timer / MaxCdRate));
                    }
                    break;
            }
        }
    }
}
