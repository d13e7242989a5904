/*
 * Runs the game loop for one player on a Level. It sets up an 800×950 virtual resolution and audio
 * volumes, then loads music, the player and a debug font. Each frame it updates FPS, input and the
 * player, then draws through the resolution transform, adding debug overlays when Level.Debug is
 * set.
 */
using Soccer.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Soccer
{
    public class Game1 : Game
    {
        GraphicsDeviceManager _graphics;
        SpriteBatch spriteBatch;
        InputHandler ih;
        Player _player;
        SpriteFont _debugFont;

        FPSCounter fps = new FPSCounter();

        public Game1()
        {
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            Window.Title = "XNA - SPACE SHOOTER LOL";

            //virtual resolution
            Resolution.Init(ref _graphics);
            // Game code draws in 800×950 virtual units, and Draw maps them to the window with
            // Resolution.TransformationMatrix.
            Resolution.SetVirtualResolution(800, 950);

            
            int windowSize = 950;
            Resolution.SetResolution(windowSize, false); //keep this after virtual resolution
            
            MediaPlayer.Volume = 0.2f;
            SoundEffect.MasterVolume = 0.4f;



        }

        protected override void Initialize()
        {
            MediaPlayer.IsRepeating = true;
            ih = new InputHandler();

            base.Initialize();
        }

        Song _backgroundMusic;

        bool _isMusicOn = false;

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            _backgroundMusic = Content.Load<Song>("all-assets/music/B-Roll (sk2a)");

            // The Level takes spriteBatch, so the batch must be created before this line.
            // Player.LoadContent must also run before Update or Draw read the player's texture.
            _player = new Player(new Level(this, spriteBatch), PlayerIndex.One, PlayerColor.Orange, Vector2.Zero);
            _player.LoadContent(Content);
        

            _debugFont = Content.Load<SpriteFont>("all-assets/debugFont");
        }


        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            fps.Update(gameTime);
            ih.Update();

            if (Keyboard.GetState().IsKeyDown(Keys.Escape))
                this.Exit();

            // The flag is set on every pass, so Play runs only on the first Update.
            if (!this._isMusicOn)
                MediaPlayer.Play(_backgroundMusic);
                _isMusicOn = true;

            _player.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {



            Resolution.BeginDraw();





            // Immediate mode draws each call at once and in call order, so later draws land on
            // top.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, Resolution.TransformationMatrix);

            _player.Draw(spriteBatch);
            DrawDebug();

            base.Draw(gameTime);
            spriteBatch.End();
        }

        private void DrawDebug()
        {
            PrimitiveLine line = Level.Brush;
            if (Level.Debug)
            {

                line.DrawLine(spriteBatch, _player.Position, _player.Position, Color.Yellow, 1, 0);
                line.DrawRectangle(spriteBatch, _player.BoundingBox, Color.Red, 1, 0);
                line.DrawRectangle(spriteBatch, _player.BoundingBox2, Color.Black, 1, 0);

                // Two markers sit on the player position. The yellow one uses halves truncated to
                // int and the cyan one uses exact float halves, so any rounding offset shows as a
                // gap.
                DrawShadowedString(_debugFont, "x", new Vector2(_player.Position.X - (int)_debugFont.MeasureString("x").X / 2, _player.Position.Y - (int)_debugFont.MeasureString("x").Y / 2), Color.Yellow);
                DrawShadowedString(_debugFont, "x", new Vector2(_player.Position.X - _debugFont.MeasureString("x").X / 2.0f, _player.Position.Y - _debugFont.MeasureString("x").Y / 2.0f), Color.Cyan);

                // Frames are counted only here, so FPS reflects frames drawn while debug mode is
                // on.
                fps.Draw(spriteBatch);

                int dbgLineNum = 0;
                Vector2 debugLoc = new Vector2(10, 55);
                // Rows start at (10, 55) and step down 15 pixels. FPS below 50 shows red, 50 to 59
                // yellow, and anything else white.
                DrawShadowedString(_debugFont, "FPS: " + fps.FPS.ToString("0.00"), new Vector2(debugLoc.X, debugLoc.Y + 15 * dbgLineNum++), (fps.FPS < 60) ? ((fps.FPS < 50) ? Color.Red : Color.Yellow) : Color.White);

                // An empty string leaves the second row blank.
                DrawShadowedString(_debugFont, "", new Vector2(debugLoc.X, debugLoc.Y + 15 * dbgLineNum++), Color.White);


                // Coordinates print beside the player, one texture height below its position,
                // padded to at least four characters.
                DrawShadowedString(_debugFont, "Y:" + string.Format("{0,4}", _player.Position.Y.ToString("0.00")), new Vector2(_player.Position.X + 10, _player.Position.Y + _player.Texture.Height), Color.Beige);
                DrawShadowedString(_debugFont, "X:" + string.Format("{0,4}", _player.Position.X.ToString("0.00")), new Vector2(_player.Position.X + 10, _player.Position.Y + _player.Texture.Height + 10), Color.Beige);



            }
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // The black copy, offset by one pixel, is drawn first so the coloured text lands on
            // top as its shadow.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);

        }
    }

}
