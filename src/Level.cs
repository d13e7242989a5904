/*
 * Runs one match by building the pitch props, two goals and one player per connected controller,
 * then routing controller events to those players. Each frame it updates and draws everything in a
 * fixed layer order. Scoring is a tug of war on two bars: UpdateScores fills a goal's bar while
 * the ball sits deep inside that goal and drains it otherwise, and a full bar ends the game and
 * names the winner. The static Debug, Brush and DebugFont are shared with other classes such as
 * Arm, so the most recently constructed and loaded Level sets them for all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpringLab2;
using Soccer;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Soccer.Helpers;
using Soccer.GameManagement;
namespace Soccer
{
    public class Level
    {
        /// <summary>
        /// Gates movement and teleport input until the opening countdown finishes; arm aiming is
        /// not gated.
        /// </summary>
        private StartCountDown _startCountDown;
        private Slowmo _slowmo;
        private static bool _debug;
        private static PrimitiveLine _brush;
        private LevelBackground _levelBg;
        private InputHandler _ih;
        public List<Player> Players;
        private Ball _ball;
        private Texture2D _scoreBarTexture;
        private Texture2D _scoreBarShadowTexture;
        private Texture2D _blank;
        protected Game game;
        protected SpriteBatch spriteBatch;
        Vector2 mousePos;
        private FPSCounter _fps = new FPSCounter();
        private RectangleProp2 _leftGoal;
        private RectangleProp2 _rightGoal;
        private List<RectangleProp> rectangleProps;
        private List<CircleProp> circleProps;
        private static SpriteFont _debugFont;
        /// <summary>
        /// Mouse drag state for moving the ball by hand; it starts true, so nothing happens until
        /// the right button is pressed.
        /// </summary>
        private bool clicked = true;

        /// <summary>
        /// Serves both as the clamp limit for each score and as the pixel length of each score bar;
        /// the constructor resets it to MAX_SCORE.
        /// </summary>
        private float FULL_SCORE = 600f;
        private const float MAX_SCORE = 600f;
        /// <summary>
        /// Score1 fills from time the ball spends in the left goal and, when full, makes player 2
        /// the winner; Score2 mirrors this for the right goal and player 1.
        /// </summary>
        private float Score1 = 0f;
        private float Score2 = 0f;
        /// <summary>
        /// Per-frame rates at 60 FPS, scaled by elapsed seconds: a bar gains 120 per second while
        /// the ball is deep in its goal and loses 12 per second otherwise.
        /// </summary>
        private float SCORE_DEPLETION_RATE = 0.2f;
        private float SCORE_RESTORATION_RATE = 2f;
        private int _levelNumber = 0;
        /// <summary>
        /// Set once either bar fills; after that, UpdateScores no longer changes the scores or
        /// Winner.
        /// </summary>
        private bool gameEnded = false;
        /// <summary>
        /// Stays null until a bar fills.
        /// </summary>
        private string _winner = null;

        public string Winner
        {
            get { return _winner; }
            set { _winner = value; }
        }

        public static bool Debug { get { return _debug; } set { _debug = value; } }
        public static PrimitiveLine Brush { get { return _brush; } set { _brush = value; } }
        public Ball Ball { get { return _ball; } set { _ball = value; } }
        public RectangleProp2 LeftGoal { get { return _leftGoal; } set { _leftGoal = value; } }
        public RectangleProp2 RightGoal { get { return _rightGoal; } set { _rightGoal = value; } }
        public List<RectangleProp> RectangleProps { get { return rectangleProps; } set { rectangleProps = value; } }
        public List<CircleProp> CircleProps { get { return circleProps; } set { circleProps = value; } }

        public static SpriteFont DebugFont
        {
            get { return _debugFont; }
            set { _debugFont = value; }
        }
        public int LevelNumber { get { return _levelNumber; } set { _levelNumber = value; } }
        /// <summary>
        /// Chains to the two-argument constructor first, so players, input, ball and brush already
        /// exist. This body then overrides _levelNumber and adds the props, goals and background
        /// that LoadContent, Update and Draw rely on.
        /// </summary>
        public Level(Game game, SpriteBatch spriteBatch, GameSave gs) : this(game, spriteBatch)
        {
            rectangleProps = new List<RectangleProp>();
            circleProps = new List<CircleProp>();
            _levelNumber = gs.LevelSelected;

            if (_levelNumber == 1)
            {
                // Level 1 lays out a grid of bowling props: row and col each take -20, -15 ... 15,
                // eight values, giving 64 props 100 px apart. Row -20 puts X at VirtualWidth/2 -
                // 350 and row 15 at VirtualWidth/2 + 350.
                int rows = 20;
                for (int row = -rows; row < rows; row += 5)
                {
                    for (int col = -rows; col < rows; col += 5)
                    {
                        circleProps.Add(new CircleProp(this,
                         new Vector2(Resolution.VirtualWidth / 2 + (row * 20) + 50, Resolution.VirtualHeight / 2 + (col * 20) + 50),
                         "bowling1Small"));
                    }
                }
            }

            // Levels 0 and 2 share the same scenery. Crowd and wall pieces sit at fractions of the
            // virtual size, mirrored top to bottom with angles turned by 180 degrees (e.g. -10
            // above becomes 190 below), plus trees, barrels and cones at fixed spots.
            if ((_levelNumber == 0) || (_levelNumber == 2))
            {

                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.065f, Resolution.VirtualHeight * 0.085f),
                 -10f,
                 "crowd"));

                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.500f, Resolution.VirtualHeight * 0.030f),
                 0f,
                 "crowd"));

                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.935f, Resolution.VirtualHeight * 0.085f),
                 10f,
                 "crowd"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.285f, Resolution.VirtualHeight * 0.110f),
                 -5f,
                 "wall1"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.715f, Resolution.VirtualHeight * 0.110f),
                 5f,
                 "wall1"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.065f, Resolution.VirtualHeight - Resolution.VirtualHeight * 0.085f),
                 190f,
                 "crowd"));

                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.500f, Resolution.VirtualHeight - Resolution.VirtualHeight * 0.030f),
                 180f,
                 "crowd"));

                rectangleProps.Add(new RectangleProp(this,
                new Vector2(Resolution.VirtualWidth * 0.935f, Resolution.VirtualHeight - Resolution.VirtualHeight * 0.085f),
                170f,
                "crowd"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.285f, Resolution.VirtualHeight - Resolution.VirtualHeight * 0.110f),
                 185f,
                 "wall1"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(Resolution.VirtualWidth * 0.715f, Resolution.VirtualHeight - Resolution.VirtualHeight * 0.110f),
                 175f,
                 "wall1"));

                // These positions are absolute pixels, so unlike the pieces above they do not
                // scale with the virtual resolution.
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(400f, 10f),
                 -10f,
                 "treeLarge"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(1000f, 10f),
                 -20f,
                 "treeMedium"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(1100f, 30f),
                 -45f,
                 "treeMedium"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(1100f, 875f),
                 -0f,
                 "oilSpill"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(1050f, 885f),
                 -20f,
                 "barrelDown"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(978f, 875f),
                 0f,
                 "barrelUp"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(400f, 865f),
                 0f,
                 "coneUp"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(340f, 865f),
                 30f,
                 "coneUp"));
                rectangleProps.Add(new RectangleProp(this,
                 new Vector2(470f, 875f),
                 15f,
                 "coneDown"));

            }

            // Goal tint is half-alpha white by default and an orange at 80% on level 2.
            Color goalColor = Color.White * 0.5f;
            if (_levelNumber == 2)
            {
                goalColor = new Color(246, 161, 104) * 0.8f;
            }
            // Goals span the full virtual height and are 200 wide, placed at X 100 and
            // VirtualWidth - 100 so the left and right goals mirror each other.
            int goalWidth = 200;
            _leftGoal = new RectangleProp2(this,
             new Vector2(goalWidth / 2, 0),
             new Vector2(goalWidth, Resolution.VirtualHeight), goalColor, 0f);

            _rightGoal = new RectangleProp2(this,
             new Vector2(Resolution.VirtualWidth - goalWidth / 2, 0),
             new Vector2(goalWidth, Resolution.VirtualHeight), goalColor, 0f);
            _levelBg = new LevelBackground(this);
        }

        /// <summary>
        /// Base setup used by the GameSave constructor; on its own it creates no props, goals or
        /// background.
        /// </summary>
        public Level(Game game, SpriteBatch spriteBatch)
        {
            Players = new List<Player>();
            _ih = new InputHandler();

            // Controller events route to the handlers below, and each handler acts only on players
            // whose PlayerIndex matches the event.
            _ih.onAction1 += new InputHandler.InputEvent(_ih_onAction1);
            _ih.onAction2 += new InputHandler.InputEvent(_ih_onAction2);
            _ih.onToggleSlowmo += new InputHandler.InputEvent(_ih_onToggleSlowmo);
            _ih.onDebug += new InputHandler.InputEvent(_ih_onDebug);

            _ih.onLeftThumbStick += new InputHandler.ThumbStickEvent(_ih_onLeftThumbStick);
            _ih.onRightThumbStick += _ih_onRightThumbStick;

            Vector2 initialPos = new Vector2(0f, 0f);
            // The start offset is (300, 0) for up to two controllers and (300, 120) for three or
            // more.
            if (_ih.ConnectedControllers.Count <= 2)
            {
                initialPos = new Vector2(300f, 0f);
            }
            if (_ih.ConnectedControllers.Count >= 3)
            {
                initialPos = new Vector2(300f, 120f);
            }

            // Each player takes the current offset, then X flips sign, and after every second
            // player Y flips too. With four controllers that gives (300,120), (-300,120),
            // (300,-120), (-300,-120).
            int count = 0;
            foreach (var index in _ih.ConnectedControllers)
            {
                // Color is drawn at random from five values, so two players can get the same
                // color.
                Players.Add(new Player(this, index, (PlayerColor)MathHelperExt.Rand.Next(5), initialPos));
                initialPos.X *= -1;
                count++;

                if (count % 2 == 0)
                    initialPos.Y *= -1;
            }

            _startCountDown = new StartCountDown();
            // The static debug flag is reset here, so a new level starts with debug drawing off.
            _debug = false;
            _slowmo = new Slowmo();
            _levelNumber = 0;
            // Picks one of four ball textures at random, soccer1Medium through soccer4Medium.
            _ball = new Ball(this, "soccer" + ((MathHelperExt.Rand.Next(4)) + 1).ToString() + "Medium");
            FULL_SCORE = MAX_SCORE;
            Score1 = 0f;
            Score2 = 0f;

            this.game = game;
            this.spriteBatch = spriteBatch;
            // The shared static brush is recreated with each level.
            _brush = new PrimitiveLine(game.GraphicsDevice, Color.White);
        }

        void _ih_onAction2(PlayerIndex index)
        {
            // Teleport presses are dropped during the countdown.
            if (!_startCountDown.FinishedCountDown)
                return;

            // The list holds the players in connection order, so the event's player is found by its
            // index; a controller event can name an index that has no player.
            foreach (var player in Players.Where(p => p.PlayerIndex == index))
                player.Teleport();
        }

        void _ih_onRightThumbStick(PlayerIndex index, Vector2 thumbAxis)
        {
            float angle = MathHelperExt.CalculateVectorAngle(thumbAxis);
            float magnitude = MathHelperExt.CalculateVectorMagnitude(thumbAxis);

            // Aiming is accepted even during the countdown, unlike movement.
            foreach (var player in Players.Where(p => p.PlayerIndex == index))
                player.DelegateArm(magnitude, angle);
        }

        void _ih_onLeftThumbStick(PlayerIndex index, Vector2 thumbAxis)
        {
            float angle = MathHelperExt.CalculateVectorAngle(thumbAxis);

            // No movement reaches the players until the countdown finishes.
            if (!_startCountDown.FinishedCountDown)
                return;

            float magnitude = MathHelperExt.CalculateVectorMagnitude(thumbAxis);

            foreach (var player in Players.Where(p => p.PlayerIndex == index))
                player.DelegateMovement(magnitude, angle);
        }

        void _ih_onAction1(PlayerIndex index)
        {
        }

        void _ih_onDebug(PlayerIndex index)
        {
            // Toggles the static flag, so any controller switches debug drawing for the whole
            // level and for Arm.
            _debug = !_debug;
        }

        void _ih_onToggleSlowmo(PlayerIndex index)
        {
            // Slow motion is toggled on the matching player, not on the level's own Slowmo.
            foreach (var player in Players.Where(p => p.PlayerIndex == index))
                player.ToggleSlowmo();
        }

        /// <summary>
        /// Call after construction and before the first Update or Draw, because UpdateScores, Draw
        /// and Arm read the goals, textures and debug font loaded here.
        /// </summary>
        public void LoadContent()
        {
            _scoreBarTexture = game.Content.Load<Texture2D>("all-assets/ui/panels/barHorizontal_white");
            _scoreBarShadowTexture = game.Content.Load<Texture2D>("all-assets/ui/panels/barHorizontal_shadow");
            // A 1x1 white texture that Draw stretches and tints to fill the background.
            _blank = new Texture2D(game.GraphicsDevice, 1, 1);
            _blank.SetData(new[] { Color.White });

            _slowmo.LoadContent(game.Content);
            _startCountDown.LoadContent(game.Content);
            _levelBg.LoadContent(game.Content);
            _ball.LoadContent(game.Content);
            _leftGoal.LoadContent(game.Content);
            _rightGoal.LoadContent(game.Content);

            foreach (var rectangleprop in rectangleProps)
                rectangleprop.LoadContent(game.Content);
            foreach (var circleprop in circleProps)
                circleprop.LoadContent(game.Content);
            foreach (var player in Players)
                player.LoadContent(game.Content);

            _debugFont = game.Content.Load<SpriteFont>("all-assets/debugFont");
        }

        public void UnloadContent()
        {

        }

        public void SlowToZero()
        {
            _slowmo.SlowToZero();
        }

        public void ToggleSlowmo()
        {
            _slowmo.ToggleSlowmo();
        }

        /// <summary>
        /// The countdown and slowmo update first. Scores are then computed from the ball and goal
        /// positions left by the previous frame, before players, ball and goals move.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            _startCountDown.Update(gameTime);
            _slowmo.Update(gameTime);
            UpdateScores(gameTime);

            var mouseState = Mouse.GetState();
            bool leftDown = mouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed;
            bool rightDown = mouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed;

            // Dragging the ball by mouse: a right press starts the drag, the ball's center follows
            // the raw mouse position each frame, and a left press drops it with a velocity of 5 to
            // the right.
            if (rightDown)
                clicked = false;

            mousePos = new Vector2(mouseState.X, mouseState.Y);

            if (!clicked)
                _ball.BallNode.CenterPosition = mousePos;

            if (leftDown && !clicked)
            {
                clicked = true;
                _ball.BallNode.Velocity = new Vector2(5f, 0f);
            }
            _fps.Update(gameTime);

            _ih.Update();

            // Back on controller one or Escape exits the game immediately.
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == Microsoft.Xna.Framework.Input.ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                game.Exit();

            _levelBg.Update(gameTime);

            foreach (var player in Players)
                player.Update(gameTime);

            _ball.Update(gameTime);
            _leftGoal.Update(gameTime);
            _rightGoal.Update(gameTime);
            foreach (var rectangleprop in rectangleProps)
                rectangleprop.Update(gameTime);
            foreach (var circleprop in circleProps)
                circleprop.Update(gameTime);
        }

        public void Draw(GameTime gameTime)
        {
            // The draw order sets the layering: background fill, scenery, goals and props, then
            // particles, legs, arms and bodies, each across all players, so every body covers
            // every arm. The ball, score bars, countdown and debug overlay go on top.
            Resolution.BeginDraw();
            spriteBatch.Draw(_blank, new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight),
              new Color(63, 124, 182));

              _levelBg.Draw(spriteBatch);
            _leftGoal.Draw(spriteBatch);
            _rightGoal.Draw(spriteBatch);
            foreach (var rectangleprop in rectangleProps)
                rectangleprop.Draw(spriteBatch);
            foreach (var circleprop in circleProps)
                circleprop.Draw(spriteBatch);

            foreach (var player in Players)
                 player.DrawParticles(spriteBatch);

            foreach (var player in Players)
                player.DrawLegs(spriteBatch);
            foreach (var player in Players)
                 player.DrawArms(spriteBatch);
            foreach (var player in Players)
                 player.DrawBody(spriteBatch);
            foreach (var player in Players)
                 player.Draw(spriteBatch);
      
            _ball.Draw(spriteBatch);

            // Each bar is three-sliced from its texture: a border-wide left cap from texture X 0,
            // a border-wide middle slice from X = border stretched to the bar's length, and a
            // border-wide right cap from the texture's last border pixels.
            int border = 8;
            int padding = 15;
            Color shadowColor = Color.White * 0.8f;
            // The right bar, for Score2, is anchored at its right end, VirtualWidth - 23, with a
            // shadow track FULL_SCORE long to its left.
            Vector2 drawPoint = new Vector2(Resolution.VirtualWidth - border - padding, padding);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X - (int)FULL_SCORE - border, (int)drawPoint.Y, border, _scoreBarShadowTexture.Height),
               new Rectangle(0, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X - (int)FULL_SCORE, (int)drawPoint.Y, (int)FULL_SCORE, _scoreBarShadowTexture.Height),
               new Rectangle(border, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X, (int)drawPoint.Y, border, _scoreBarShadowTexture.Height),
               new Rectangle(_scoreBarShadowTexture.Width - border, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);


            // Score2's fill grows leftward from the anchor. With Score2 at 150, the middle spans
            // anchor - 150 to anchor and the left cap sits at anchor - 158.
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X - (int)Score2 - border, (int)drawPoint.Y, border, _scoreBarTexture.Height),
                new Rectangle(0, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X - (int)Score2, (int)drawPoint.Y, (int)Score2, _scoreBarTexture.Height),
                new Rectangle(border, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X, (int)drawPoint.Y, border, _scoreBarTexture.Height),
                new Rectangle(_scoreBarTexture.Width - border, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);

            // The left bar, for Score1, is anchored so its track runs from X 23 to 623 (600 + 8 +
            // 15), with caps at 15 to 23 and 623 to 631.
            drawPoint = new Vector2(FULL_SCORE + border + padding, padding);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X - (int)FULL_SCORE - border, (int)drawPoint.Y, border, _scoreBarShadowTexture.Height),
               new Rectangle(0, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X - (int)FULL_SCORE, (int)drawPoint.Y, (int)FULL_SCORE, _scoreBarShadowTexture.Height),
               new Rectangle(border, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);

            spriteBatch.Draw(_scoreBarShadowTexture,
               new Rectangle((int)drawPoint.X, (int)drawPoint.Y, border, _scoreBarShadowTexture.Height),
               new Rectangle(_scoreBarShadowTexture.Width - border, 0, border, _scoreBarShadowTexture.Height),
               shadowColor);

            // Score1's fill grows rightward: the left cap is fixed at the track start, the middle
            // is Score1 wide from X 23, and the right cap follows at 23 + Score1.
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X - (int)FULL_SCORE - border, (int)drawPoint.Y, border, _scoreBarTexture.Height),
                new Rectangle(0, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X - (int)FULL_SCORE, (int)drawPoint.Y, (int)Score1, _scoreBarTexture.Height),
                new Rectangle(border, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);
            spriteBatch.Draw(_scoreBarTexture,
                new Rectangle((int)drawPoint.X - (int)FULL_SCORE + (int)Score1, (int)drawPoint.Y, border, _scoreBarTexture.Height),
                new Rectangle(_scoreBarTexture.Width - border, 0, border, _scoreBarTexture.Height),
                Color.White * 0.8f);

            _startCountDown.Draw(spriteBatch);

            DrawDebug();
        }
        /// <summary>
        /// Called from Update each frame until a bar fills.
        /// </summary>
        public void UpdateScores(GameTime gameTime)
        {
            if (gameEnded)
                return;

            float deltaT = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // The left goal feeds Score1. The bar fills only when the horizontal intersection
            // depth exceeds the ball's radius, so a ball merely touching the goal drains it just
            // like a ball outside.
            if (_ball.BallNode.BoundingCircle.Intersect2(_leftGoal.BoundingBoxA))
            {
                if (Math.Abs(_ball.BallNode.BoundingCircle.GetIntersectionDepth(_leftGoal.BoundingBoxA).X) > _ball.BallNode.BoundingCircle.Radius)
                {
                    // At 60 FPS deltaT is about 1/60, so this adds about 2 per frame; a full 600
                    // bar takes about 300 frames, or 5 seconds, of the ball staying deep in the
                    // goal.
                    Score1 += SCORE_RESTORATION_RATE * deltaT * 60f;
                }
                else
                {
                    Score1 -= SCORE_DEPLETION_RATE * deltaT * 60f;
                }
            }
            else
            {
                Score1 -= SCORE_DEPLETION_RATE * deltaT * 60f;
            }
            // The right goal feeds Score2 by the same rule.
            if (_ball.BallNode.BoundingCircle.Intersect2(_rightGoal.BoundingBoxA))
            {
                if (Math.Abs(_ball.BallNode.BoundingCircle.GetIntersectionDepth(_rightGoal.BoundingBoxA).X) > _ball.BallNode.BoundingCircle.Radius)
                {
                    Score2 += SCORE_RESTORATION_RATE * deltaT * 60f;
                }
                else
                {
                    Score2 -= SCORE_DEPLETION_RATE * deltaT * 60f;
                }
            }
            else
            {
                Score2 -= SCORE_DEPLETION_RATE * deltaT * 60f;
            }
            // Clamping keeps each bar between 0 and FULL_SCORE, so draining at 0 stays at 0 and a
            // full bar equals FULL_SCORE exactly.
            Score1 = MathHelper.Clamp(Score1, 0, FULL_SCORE);
            if (Score1 >= FULL_SCORE)
            {
                _winner = "player 2";
                gameEnded = true;
            }
            Score2 = MathHelper.Clamp(Score2, 0, FULL_SCORE);
            // If both bars fill on the same frame, this check runs last and Winner ends as player
            // 1.
            if (Score2 >= FULL_SCORE)
            {
                _winner = "player 1";
                gameEnded = true;
            }
        }
        /// <summary>
        /// The overlay is drawn only while Debug is on; it uses _debugFont, so LoadContent must
        /// have run.
        /// </summary>
        public void DrawDebug()
        {
            if (Debug)
            {
                foreach (var player in Players)
                {
                    // A zero-length line marks the player's position as a single dot.
                    _brush.DrawLine(spriteBatch, player.Position, player.Position, Color.Yellow, 1, 0);
                    _brush.DrawRectangle(spriteBatch, player.BoundingBox, Color.Red, 1, 0);
                    _brush.DrawRectangle(spriteBatch, player.BoundingBox2, Color.Black, 1, 0);


                    // Marks the center twice: first in yellow with the half size truncated to
                    // whole pixels, then in white at the exact float center on top.
                    DrawShadowedString(spriteBatch, _debugFont, "x", new Vector2(player.Position.X - (int)_debugFont.MeasureString("x").X / 2, player.Position.Y - (int)_debugFont.MeasureString("x").Y / 2), Color.Yellow);
                    DrawShadowedString(spriteBatch, _debugFont, "x", new Vector2(player.Position.X - _debugFont.MeasureString("x").X / 2f, player.Position.Y - _debugFont.MeasureString("x").Y / 2f), Color.White);


                    int i = 0;

                    string s = "Y:" + string.Format("{0,4}", player.Position.Y.ToString("0.00"));
                    DrawShadowedString(spriteBatch, _debugFont, s, new Vector2((int)player.Position.X + 10, (int)player.Position.Y + player.Texture.Height + (10 * i++)), Color.Beige);
                    s = "X:" + string.Format("{0,4}", player.Position.X.ToString("0.00"));

                    DrawShadowedString(spriteBatch, _debugFont, s, new Vector2((int)player.Position.X + 10, (int)player.Position.Y + player.Texture.Height + (10 * i++)), Color.Beige);
                    s = "D:" + (player.SpinDirection ? "true" : "false");

                    DrawShadowedString(spriteBatch, _debugFont, s, new Vector2((int)player.Position.X + 10, (int)player.Position.Y + player.Texture.Height + (10 * i++)), Color.Beige);
                    s = "VA:" + MathHelper.ToDegrees(player.ArmAngle);

                    DrawShadowedString(spriteBatch, _debugFont, s, new Vector2((int)player.Position.X + 10, (int)player.Position.Y + player.Texture.Height + (10 * i++)), Color.Beige);
                    s = "PrevVA:" + MathHelper.ToDegrees(player.PrevArmAngle);

                    DrawShadowedString(spriteBatch, _debugFont, s, new Vector2((int)player.Position.X + 10, (int)player.Position.Y + player.Texture.Height + (10 * i++)), Color.Beige);
                }
                _fps.Draw(spriteBatch);
                int seg = 0;
                Vector2 pos = new Vector2(10f, 55f);
                // The FPS text turns yellow below 60 and red below 50.
                DrawShadowedString(spriteBatch, _debugFont, "FPS: " + _fps.FPS.ToString("0.00"), new Vector2(pos.X, pos.Y + (15 * seg++)), _fps.FPS < 60 ? (_fps.FPS < 50 ? Color.Red : Color.Yellow) : Color.White);

                DrawShadowedString(spriteBatch, _debugFont, "", new Vector2(pos.X, pos.Y + (15 * seg++)), Color.White);
            }
        }
        /// <summary>
        /// Draws a black copy offset by (1, 1) first, so the coloured text drawn afterwards sits on
        /// top of its shadow.
        /// </summary>
        public static void DrawShadowedString(SpriteBatch spriteBatch, SpriteFont font, string value, Vector2 position, Color color)
        {
            spriteBatch.DrawString(font, value, position + new Vector2(1f, 1f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }
    }
}
