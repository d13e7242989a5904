/*
 * Runs a menu-driven game by building every popup and screen once as game components, keeping one
 * of them in activeScreen, and sending each frame's input to the handler that matches it. Handlers
 * change screens in one of two ways. Popups are swapped in and out at once with Hide and Show.
 * Full screens go through TransitionTo, a two-phase fade: UpdateTransition counts TTL down, swaps
 * the screen halfway through with ToggleScreen, then counts down again, while Draw lays a tinted
 * rectangle over everything with an alpha taken from TTL. No input is handled while a fade runs.
 * Progress and settings live in _gameSave, which is loaded at start-up and written through
 * _gameSaver at set points such as a new game, leaving the options screen and leaving the shop.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Soccer.ScreenManagement;
using Soccer.GameManagement;
using Soccer.Helpers;

namespace Soccer
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game2 : Game
    {
        // Keyboard states used to determine key presses
        private KeyboardState keyboardState;
        /// <summary>
        /// Keyboard state from the previous non-transition frame, copied at the end of input
        /// handling so that CheckKey can tell a fresh press from a held key.
        /// </summary>
        private KeyboardState oldKeyboardState;
        /// <summary>
        /// Action-based input used by every handler; UpdateBefore and UpdateAfter are called around
        /// the handlers each input frame, and PollActionPressed is read between them.
        /// </summary>
        InputHandler ih = new InputHandler();
        private int promptScreenNum = 0;

        // Popup windows
        private PopUpScreen quitPopup;
        private PopUpScreen confirmPopup;
        private PopUpScreen backToHomePopup;
        private PopUpScreen notificationPopup;
        private PopUpScreen keyBindPopup;
        /// <summary>
        /// Step of the key-binding run, from 0 to 5 in the order move left, move right, move up,
        /// move down, action 1 and toggle slowmo; it returns to 0 after the sixth binding.
        /// </summary>
        private int keyBindCnt = 0;
        /// <summary>
        /// Length of each fade phase in frame units: TTL drops by elapsed seconds times 60, so 10
        /// is about ten frames at 60 fps per phase.
        /// </summary>
        readonly float TTLMAX = 10f;
        /// <summary>
        /// Set by TransitionTo and cleared when the second phase runs out; while it is true, Update
        /// skips all input handling.
        /// </summary>
        bool isTransitioning = false;
        /// <summary>
        /// Time left in the current fade phase, in the same frame units as TTLMAX.
        /// </summary>
        float TTL = 0;
        /// <summary>
        /// Screen that ToggleScreen makes active once the first fade phase ends.
        /// </summary>
        GameScreen transitionScreen = null;
        /// <summary>
        /// False while the old screen fades out and true while the new one fades in; Draw uses it
        /// to choose the alpha formula.
        /// </summary>
        bool secondTransitionPhase = false;

        // Current game screen
        GameScreen activeScreen;
        // Game Screens
        StartScreen startScreen;
        OptionsScreen optionsScreen;
        CreditsScreen creditsScreen;
        GameOverScreen gameOverScreen;
        LevelCompleteScreen levelCompleteScreen;
        ScoresScreen scoresScreen;
        ShopScreen shopScreen;
        LevelSelectScreen levelSelectScreen;
        ActionScreen actionScreen;
        /// <summary>
        /// Replaced by ResetGameScreen, which depends on this screen being the last entry in
        /// Components.
        /// </summary>
        GameplayScreen gameplayScreen;

        /// <summary>
        /// Loads the save at construction and writes it whenever a handler calls SaveGame; it is
        /// also updated every input frame.
        /// </summary>
        GameSaver _gameSaver;
        /// <summary>
        /// Progress, shop levels, coins, volumes, resolution and bindings. Handlers change it in
        /// place; NewGame replaces it with a new object.
        /// </summary>
        GameSave _gameSave;
        /// <summary>
        /// Passed to the game over and level complete screens on every frame they are enabled.
        /// </summary>
        LocalData _localData;

        /// <summary>
        /// Passed by ref to Resolution in LoadSettings so that the resolution helper can work with
        /// it.
        /// </summary>
        GraphicsDeviceManager _graphics;
        SpriteBatch _spriteBatch;
        /// <summary>
        /// 1x1 white pixel; drawing it with a tint colour fills any rectangle with that colour,
        /// which Draw uses for the backdrop and the fade overlay.
        /// </summary>
        Texture2D rect;
        SoundEffect popupSound;
        Song _backgroundMusic;

        /// <summary>
        /// Keys taken so far in the current binding run; a key already in the list is refused. It
        /// is emptied when the run ends.
        /// </summary>
        List<Keys> keyBinds = new List<Keys>();
        /// <summary>
        /// Gamepad buttons taken so far in the current binding run, used in the same way as
        /// keyBinds.
        /// </summary>
        List<Buttons> buttonBinds = new List<Buttons>();

        /// <summary>
        /// The save is loaded before LoadSettings runs, because LoadSettings reads its volume
        /// levels, and _graphics has to exist before Resolution.Init receives it.
        /// </summary>
        public Game2()
        {
            _graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Instantiates the Window title
            Window.Title = "String Soccer";

            // Instantiates GameSaver instance
            _gameSaver = new GameSaver();

            _localData = new LocalData();

            // Loads the game save
            _gameSave = _gameSaver.LoadGame();

            // Registers PlayerIndex.One with the input handler; Update checks the same pad's Back
            // button for exiting.
            ih.AddPlayerIndex(PlayerIndex.One);

            // Display and audio are set up here in the constructor, before LoadContent creates any
            // screens.
            LoadSettings();
        }

        /// <summary>
        /// Sets up a fixed 1440x900 virtual canvas that Draw maps to the real window, then applies
        /// the saved volumes. Volumes are stored as whole numbers from 0 to 10 and divided by 10,
        /// so a MusicVolume of 7 gives a MediaPlayer.Volume of 0.7.
        /// </summary>
        private void LoadSettings()
        {
            // The WxH
            Resolution.SetVirtualResolution(1440, 900);
            // Resolution gets the graphics device manager by ref so it can apply the sizes chosen
            // below and in the options screen.
            Resolution.Init(ref this._graphics);
            // The window always opens windowed at 900 pixels high; the saved ResolutionHeight and
            // IsFullScreen are not applied here.
            int h = 900;
            Resolution.SetResolution(h, false);

            // Applies master volume levels
            MediaPlayer.Volume = (_gameSave.MusicVolume / 10.0f);
            MediaPlayer.IsRepeating = true; // loops the backing track
            SoundEffect.MasterVolume = (_gameSave.SfxVolume / 10.0f);
        }
        #region Screen Navigation
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Loads the game's background music
            _backgroundMusic = Content.Load<Song>("all-assets/music/B-Roll (sk2a)");
            
            // Create a new SpriteBatch, which can be used to draw textures.
            _spriteBatch = new SpriteBatch(GraphicsDevice);
            // A one-pixel texture filled with white, so any tint passed to SpriteBatch.Draw
            // becomes the exact fill colour.
            rect = new Texture2D(GraphicsDevice, 1, 1);
            rect.SetData(new[] { Color.White });

            // These are here so that they are loading on top of the original screens
            quitPopup = new PopUpScreen(this, _spriteBatch, 0, DialogPrompts.quitGame, DialogOptions.YesNo, true);
            // Each popup loads its own content before it is registered; the other screens are
            // built without a LoadContent call here.
            quitPopup.LoadContent(Content);
            // Draw walks Components from last to first, so the entries added first are drawn last
            // and appear on top. Because the popups are added before the screens, a popup opened
            // over a screen covers it.
            this.Components.Add(quitPopup);
            // Every component starts hidden; only the start screen is shown, at the end of this
            // method.
            quitPopup.Hide();

            confirmPopup = new PopUpScreen(this, _spriteBatch, 0, DialogPrompts.newGame, DialogOptions.YesNo, true);
            confirmPopup.LoadContent(Content);
            this.Components.Add(confirmPopup);
            confirmPopup.Hide();

            backToHomePopup = new PopUpScreen(this, _spriteBatch, 0, DialogPrompts.backToHome, DialogOptions.YesNo, true);
            backToHomePopup.LoadContent(Content);
            this.Components.Add(backToHomePopup);
            backToHomePopup.Hide();

            notificationPopup = new PopUpScreen(this, _spriteBatch, 0, DialogPrompts.insufficientFunds, DialogOptions.Okay, true);
            notificationPopup.LoadContent(Content);
            this.Components.Add(notificationPopup);
            notificationPopup.Hide();

            // Has no options to select; SetMessage changes the prompt as HandleKeyBindPopup moves
            // through the binding steps.
            keyBindPopup = new PopUpScreen(this, _spriteBatch, 0, "Press the key to bind:\n\nMove left", new string[0], true);
            keyBindPopup.LoadContent(Content);
            this.Components.Add(keyBindPopup);
            keyBindPopup.Hide();

            // Instantiate and initialize the game screens
            startScreen = new StartScreen(this, _spriteBatch);
            this.Components.Add(startScreen);
            startScreen.Hide();

            optionsScreen = new OptionsScreen(this, _spriteBatch);
            this.Components.Add(optionsScreen);
            optionsScreen.Hide();

            creditsScreen = new CreditsScreen(this, _spriteBatch);
            this.Components.Add(creditsScreen);
            creditsScreen.Hide();

            gameOverScreen = new GameOverScreen(this, _spriteBatch, 0f, null, true);
            this.Components.Add(gameOverScreen);
            gameOverScreen.Hide();

            levelCompleteScreen = new LevelCompleteScreen(this, _spriteBatch, 0f, null, false);
            this.Components.Add(levelCompleteScreen);
            levelCompleteScreen.Hide();

            scoresScreen = new ScoresScreen(this, _spriteBatch, _gameSave);
            this.Components.Add(scoresScreen);
            scoresScreen.Hide();

            shopScreen = new ShopScreen(this, _spriteBatch, _gameSave);
            this.Components.Add(shopScreen);
            shopScreen.Hide();

            levelSelectScreen = new LevelSelectScreen(this, _spriteBatch, _gameSave);
            this.Components.Add(levelSelectScreen);
            levelSelectScreen.Hide();

            // Added last on purpose: ResetGameScreen removes the final component and assumes that
            // entry is this screen. Being last also means it is drawn first, underneath everything
            // else.
            gameplayScreen = new GameplayScreen(this, _spriteBatch, _gameSave);
            this.Components.Add(gameplayScreen);
            gameplayScreen.Hide();

            // Starts with no fade pending and the start screen as the only visible, active screen.
            transitionScreen = null;
            activeScreen = startScreen;
            activeScreen.Show();
        }

        /// <summary>
        /// Starts fresh progress while keeping the player's resolution, fullscreen, volume and
        /// binding settings from the old save, then writes the new save to disk at once.
        /// </summary>
        void NewGame()
        {
            GameSave oldSave = _gameSave;
            _gameSave = new GameSave();
            _gameSave.ResolutionHeight = oldSave.ResolutionHeight;
            _gameSave.IsFullScreen = oldSave.IsFullScreen;
            _gameSave.MusicVolume = oldSave.MusicVolume;
            _gameSave.SfxVolume = oldSave.SfxVolume;
            _gameSave.keyBinds = oldSave.keyBinds;
            _gameSave.buttonBinds = oldSave.buttonBinds;

            _gameSaver.SaveGame(_gameSave);
        }

        /// <summary>
        /// Throws away the gameplay screen and builds a new one from the current _gameSave, so a
        /// new level, retry or shop purchase starts with fresh state. The new screen is hidden and
        /// appended, which keeps it last in Components for the next reset. Callers then pass it to
        /// TransitionTo, which shows it.
        /// </summary>
        void ResetGameScreen()
        {
            this.Components.RemoveAt(this.Components.Count - 1);
            gameplayScreen = new GameplayScreen(this, _spriteBatch, _gameSave);
            gameplayScreen.Hide();
            this.Components.Add(gameplayScreen);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Handles screen switching based on keyboard input
        /// </summary>
        /// <param name="gameTime">Elapsed game time</param>
        protected override void Update(GameTime gameTime)
        {
            // While a fade runs, no handler runs and neither the keyboard state nor the input
            // handler is advanced; presses made during the fade are not handled.
            if (isTransitioning)
            {
                // Discard any input commands while transitioning
                UpdateTransition(gameTime);
            }
            else
            {
                // Must come before any PollActionPressed call in the handlers below, with
                // UpdateAfter paired after them.
                ih.UpdateBefore();
                // Get the new keyboard state
                keyboardState = Keyboard.GetState();

                // Allows the game to exit
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed ||
                    keyboardState.IsKeyDown(Keys.Escape))
                    this.Exit();

                // Update the Save File
                _gameSaver.Update();

                // Start screen Input
                if (activeScreen == startScreen)
                {
                    // The dispatch compares screen references, so exactly one handler runs per
                    // frame at most. If a handler changes activeScreen, the new screen's handler
                    // first runs on the next input frame.
                    HandleStartScreen();
                }
                else if (activeScreen == optionsScreen)
                {
                    HandleOptionsScreen();
                }
                else if (activeScreen == creditsScreen)
                {
                    HandleCreditsScreen();
                }
                else if (activeScreen == gameOverScreen)
                {
                    HandleGameOverScreen();
                }
                else if (activeScreen == levelCompleteScreen)
                {
                    HandleLevelCompleteScreen();
                }
                else if (activeScreen == scoresScreen)
                {
                    HandleScoresScreen();
                }
                else if (activeScreen == quitPopup)
                {
                    HandleQuitPopup();
                }
                else if (activeScreen == confirmPopup)
                {
                    HandleConfirmPopup();
                }
                else if (activeScreen == backToHomePopup)
                {
                    HandleGoBackHomePopup();
                }
                else if (activeScreen == notificationPopup)
                {
                    HandleNotificationPopup();
                }
                else if (activeScreen == keyBindPopup)
                {
                    HandleKeyBindPopup();
                }
                else if (activeScreen == gameplayScreen)
                {
                    HandleGameplayScreen();
                }
                else if (activeScreen == shopScreen)
                {
                    HandleShopScreen();
                }
                else if (activeScreen == levelSelectScreen)
                {
                    HandleSelectScreen();
                }

                // Saved so that CheckKey on the next frame sees this frame's keys as the old
                // state.
                oldKeyboardState = keyboardState;

                // Closes the input frame opened by UpdateBefore.
                ih.UpdateAfter();
            }

            // update the current screen before leaving Update()
            if (shopScreen.Enabled)
            {
                // These screens have Update overloads that take the save or local data, so they
                // are called here on every frame they are enabled, including frames spent in a
                // fade.
                shopScreen.Update(gameTime, _gameSave);
            }
            if (levelSelectScreen.Enabled)
            {
                levelSelectScreen.Update(gameTime, _gameSave);
            }
            if (gameOverScreen.Enabled)
            {
                gameOverScreen.Update(gameTime, _localData);
            }
            if (levelCompleteScreen.Enabled)
            {
                levelCompleteScreen.Update(gameTime, _localData);
            }

            // Runs the normal Update of every enabled component, including whichever screen is
            // active.
            base.Update(gameTime);
        }



        /// <summary>
        /// The Home action opens the back-to-home popup. The gameplay screen is only disabled, not
        /// hidden, so it stays drawn underneath the popup.
        /// </summary>
        void HandleGameplayScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Home))
            {
                if (activeScreen.GetType() != typeof(PopUpScreen))
                {
                    activeScreen.Enabled = false;
                    activeScreen = backToHomePopup;
                    activeScreen.Show();
                }
            }

            // Checks for a winner
            if (gameplayScreen.Winner != null)
            {
                // goes to the notification screen and displays the winner
                GoToNotificationPopup(gameplayScreen.Winner + " wins");
                // Cleared right after the popup opens so that the same win does not open it again
                // on the next frame.
                gameplayScreen.Winner = null;
            }
        }

        /// <summary>
        /// The notification popup has a single Okay option at index 0; confirming it, or pressing
        /// Back through CheckClosePressed, hides the popup and shows whatever screen opened it.
        /// </summary>
        void HandleNotificationPopup()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (notificationPopup.SelectedIndex == 0)
                {
                    activeScreen.Hide();
                    activeScreen = notificationPopup.PreviousScreen;
                    activeScreen.Show();
                }

                // Sets the popup's selection back to its first option for the next time it
                // appears.
                notificationPopup.SelectedIndex = 0;
            }
            CheckClosePressed(notificationPopup.PreviousScreen);
        }

        /// <summary>
        /// Binds one action per accepted key or gamepad button, step by step. For example, with
        /// keyBindCnt at 0, pressing A stores (MovementLeft, A), changes the prompt to Move Right,
        /// raises keyBindCnt to 1 and records A as taken. After the sixth binding keyBindCnt
        /// reaches 6, the run state is cleared and the options screen becomes active.
        /// </summary>
        void HandleKeyBindPopup()
        {

            Keys anyKey =  InputHandler.IsAnyKeyPressed();

            // A key is accepted if it is a real key and not already taken in this run; Enter is
            // refused only on the first step.
            if ((keyBindCnt != 0 || anyKey != Keys.Enter) && anyKey != Keys.None && !keyBinds.Contains(anyKey))
            {
                // The popup is hidden while its message changes and shown again below unless this
                // was the last step.
                activeScreen.Hide();         

                if (keyBindCnt == 0)
                {
                    // Bind move left
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.MovementLeft, anyKey));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Right");
                }
                else if (keyBindCnt == 1)
                {
                    // Bind move right
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.MovementRight, anyKey));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Up");
                }
                else if (keyBindCnt == 2)
                {
                    // Bind move up
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.MovementUp, anyKey));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Down");
                }
                else if (keyBindCnt == 3)
                {
                    // Bind move down
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.MovementDown, anyKey));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nUse bomb");
                }
                else if (keyBindCnt == 4)
                {
                    // Bind action 1
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.Action1, anyKey));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nToggle slowmotion");
                }
                else if (keyBindCnt == 5)
                {
                    // Bind toggle slowmo
                    _gameSave.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.ToggleSlowmo, anyKey));

                    // After the last step the prompt is reset to the first action, so the next run
                    // starts with the right message.
                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove left");
                }

                keyBindCnt++;
                keyBinds.Add(anyKey);

                // True only after the sixth binding, when keyBindCnt has gone from 5 to 6.
                if (keyBindCnt > 5) // 5 = last binding
                {
                    keyBindCnt = 0;
                    keyBinds = new List<Keys>();
                    buttonBinds = new List<Buttons>();

                    activeScreen = optionsScreen;
                    activeScreen.Show();
                    // Returning here skips the gamepad check below, so a button pressed in the
                    // same frame is not taken as the first step of a new run.
                    return;
                }
                else
                    activeScreen.Show();
            }

            // The gamepad path repeats the keyboard steps and shares keyBindCnt with them, so keys
            // and buttons move through the same sequence.
            Buttons anyButton = InputHandler.IsAnyButtonPressed();

            // Start is always refused and A is refused on the first step; a button already taken
            // in this run is also refused.
            if ((keyBindCnt != 0 || anyButton != Buttons.A) && anyButton != Buttons.Start && !buttonBinds.Contains(anyButton))
            {
                activeScreen.Hide();

                if (keyBindCnt == 0)
                {
                    // Bind move left
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.MovementLeft, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Right");
                }
                else if (keyBindCnt == 1)
                {
                    // Bind move right
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.MovementRight, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Up");
                }
                else if (keyBindCnt == 2)
                {
                    // Bind move up
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.MovementUp, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove Down");
                }
                else if (keyBindCnt == 3)
                {
                    // Bind move down
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.MovementDown, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nUse bomb");
                }
                else if (keyBindCnt == 4)
                {
                    // Bind action 1
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.Action1, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nToggle slowmotion");
                }
                else if (keyBindCnt == 5)
                {
                    // Bind toggle slowmo
                    _gameSave.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.ToggleSlowmo, anyButton));

                    keyBindPopup.SetMessage("Press the key to bind:\n\nMove left");
                }

                keyBindCnt++;
                buttonBinds.Add(anyButton);

                if (keyBindCnt > 5) // 5 = last binding
                {
                    keyBindCnt = 0;
                    keyBinds = new List<Keys>();
                    buttonBinds = new List<Buttons>();

                    activeScreen = optionsScreen;
                    activeScreen.Show();
                }
                else
                    activeScreen.Show();

            }
        }

        /// <summary>
        /// Yes at index 0 stops the music and fades to the start screen. activeScreen is pointed at
        /// the gameplay screen first, so ToggleScreen hides that screen halfway through the fade.
        /// No at index 1, or the Back action, hides the popup and resumes gameplay.
        /// </summary>
        void HandleGoBackHomePopup()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (backToHomePopup.SelectedIndex == 0) // Yes
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    TransitionTo(startScreen);
                }
                if (backToHomePopup.SelectedIndex == 1) // No
                {
                    activeScreen.Hide();         
                    activeScreen = gameplayScreen;
                    activeScreen.Show();
                }

                // Yes becomes the default option the next time the popup opens.
                backToHomePopup.SelectedIndex = 0;
            }
            CheckClosePressed(gameplayScreen);
        }

        /// <summary>
        /// Yes at index 0 closes the game. No at index 1, or Back, returns to the start screen
        /// straight away, with no fade.
        /// </summary>
        void HandleQuitPopup()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (quitPopup.SelectedIndex == 0) // Yes
                {
                    this.Exit();
                }
                if (quitPopup.SelectedIndex == 1) // No
                {
                    activeScreen.Hide();
                    activeScreen = startScreen;
                    activeScreen.Show();
                }

                quitPopup.SelectedIndex = 0;
            }
            CheckClosePressed(startScreen);
        }

        /// <summary>
        /// Yes at index 0 restarts the music, replaces the save through NewGame, rebuilds the
        /// gameplay screen and fades to it. NewGame has to run before ResetGameScreen so that the
        /// new gameplay screen is built from the fresh save. No, or Back, returns to the start
        /// screen.
        /// </summary>
        void HandleConfirmPopup()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (confirmPopup.SelectedIndex == 0) // Yes
                {
                    activeScreen.Hide();
                    activeScreen = startScreen;
                    MediaPlayer.Play(_backgroundMusic);
                    NewGame();
                    ResetGameScreen();
                    TransitionTo(gameplayScreen);
                }
                if (confirmPopup.SelectedIndex == 1) // No
                {
                    activeScreen.Hide();
                    activeScreen = startScreen;
                    activeScreen.Show();
                }

                confirmPopup.SelectedIndex = 0;
            }
            CheckClosePressed(startScreen);
        }

        void HandleStartScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                // j is incremented in each comparison, so the blocks below match indices 0, 1, 2
                // and 3 in the order they are written: level select, options, credits and quit.
                int j = 0;
                if (startScreen.SelectedIndex == j++)
                {
                    _gameSave.LevelSelected = _gameSave.LevelSelected;
                    TransitionTo(levelSelectScreen);
                }

                if (startScreen.SelectedIndex == j++) // Options
                {
                    // Transition to options screen
                    TransitionTo(optionsScreen);
                }

                if (startScreen.SelectedIndex == j++) // Credits
                {
                    TransitionTo(creditsScreen);
                }

                if (startScreen.SelectedIndex == j++) // Quit
                {
                    activeScreen.Enabled = false;
                    activeScreen = quitPopup;
                    activeScreen.Show();
                }
            }

            // Back on the start screen opens the quit popup, just as choosing Quit does.
            if (ih.PollActionPressed(InputHandler.InputActions.Back))
            {
                activeScreen.Enabled = false;
                activeScreen = quitPopup;
                activeScreen.Show();
            }
        }

        /// <summary>
        /// Option rows are 0 resolution, 1 fullscreen, 2 music volume, 3 sfx volume and 4 back.
        /// Left and right step a setting and apply it at once; the save is written to disk only
        /// when the Back row is confirmed, while the Back action fades to the start screen without
        /// calling SaveGame.
        /// </summary>
        void HandleOptionsScreen()
        {


            // Controls Left inputs
            if (ih.PollActionPressed(InputHandler.InputActions.SelectLeft))
            {
                if (optionsScreen.SelectedIndex == 0)
                {
                    Resolution.SetPrevResolution(false);
                    _gameSave.IsFullScreen = Resolution.IsFullScreen;
                    _gameSave.ResolutionHeight = Resolution.Height;
                }
                if (optionsScreen.SelectedIndex == 2) // Music volume
                {
                    // Volume stays between 0 and 10: at 0, a left press gives -1, which Clamp
                    // raises back to 0.
                    _gameSave.MusicVolume = MathHelper.Clamp(_gameSave.MusicVolume - 1, 0, 10);
                    MediaPlayer.Volume = (_gameSave.MusicVolume / 10.0f);
                }
                if (optionsScreen.SelectedIndex == 3) // SFX volume
                {
                    _gameSave.SfxVolume = MathHelper.Clamp(_gameSave.SfxVolume - 1, 0, 10);
                    SoundEffect.MasterVolume = (_gameSave.SfxVolume / 10.0f);
                }
            }
            // Controls Right inputs
            if (ih.PollActionPressed(InputHandler.InputActions.SelectRight))
            {
                if (optionsScreen.SelectedIndex == 0)
                {
                    Resolution.SetNextResolution(false);
                    _gameSave.IsFullScreen = Resolution.IsFullScreen;
                    _gameSave.ResolutionHeight = Resolution.Height;
                }
                if (optionsScreen.SelectedIndex == 2) // Music volume
                {
                    _gameSave.MusicVolume = MathHelper.Clamp(_gameSave.MusicVolume + 1, 0, 10);
                    MediaPlayer.Volume = (_gameSave.MusicVolume / 10.0f);
                }
                if (optionsScreen.SelectedIndex == 3) // SFX volume
                {
                    _gameSave.SfxVolume = MathHelper.Clamp(_gameSave.SfxVolume + 1, 0, 10);
                    SoundEffect.MasterVolume = (_gameSave.SfxVolume / 10.0f);
                }
            }

            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (optionsScreen.SelectedIndex == 0)
                {
                    // Enter on the resolution row steps forward, the same as a right press.
                    Resolution.SetNextResolution(false);
                    _gameSave.IsFullScreen = Resolution.IsFullScreen;
                    _gameSave.ResolutionHeight = Resolution.Height;
                }
                if (optionsScreen.SelectedIndex == 1) // Fullscreen toggle
                {
                    // Leaving fullscreen goes back to windowed mode at the stored
                    // ResolutionHeight; otherwise fullscreen is switched on.
                    if (Resolution.IsFullScreen)
                        Resolution.SetResolution(_gameSave.ResolutionHeight, false);
                    else Resolution.SetResolutionFullScreen();

                    _gameSave.IsFullScreen = Resolution.IsFullScreen;
                }
                if (optionsScreen.SelectedIndex == 4) // Back button
                {
                    _gameSaver.SaveGame(_gameSave);
                    TransitionTo(startScreen);
                }
            }
            CheckBackPressed(startScreen);
        }

        /// <summary>
        /// Either Enter or the Back action fades back to the start screen.
        /// </summary>
        void HandleCreditsScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                TransitionTo(startScreen);
            }
            CheckBackPressed(startScreen);
        }

        /// <summary>
        /// Options are 0 retry, 1 shop and 2 home. Each one stops the music, hides this screen and
        /// points activeScreen at the gameplay screen, so that the fade's ToggleScreen hides that
        /// screen. Retry also rebuilds the gameplay screen and restarts the track from the
        /// beginning.
        /// </summary>
        void HandleGameOverScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (gameOverScreen.SelectedIndex == 0) // retry
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    MediaPlayer.Play(_backgroundMusic);
                    // activeScreen still refers to the old gameplay instance while this call puts
                    // a new one in the field, so the fade hides the old screen and shows the new
                    // one.
                    ResetGameScreen();
                    TransitionTo(gameplayScreen);
                }
                else if (gameOverScreen.SelectedIndex == 1) // Shop
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    TransitionTo(shopScreen);
                }
                else if (gameOverScreen.SelectedIndex == 2) // Home screen
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    TransitionTo(startScreen);
                }

                gameOverScreen.SelectedIndex = 0;
            }
            
        }

        /// <summary>
        /// Works like the game over screen but has only two options: 0 shop and 1 home.
        /// </summary>
        void HandleLevelCompleteScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (levelCompleteScreen.SelectedIndex == 0) // Shop
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    TransitionTo(shopScreen);
                }
                if (levelCompleteScreen.SelectedIndex == 1) // Home screen
                {
                    MediaPlayer.Stop();
                    activeScreen.Hide();
                    activeScreen = gameplayScreen;
                    TransitionTo(startScreen);
                }

                levelCompleteScreen.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Either Enter or the Back action fades back to the start screen.
        /// </summary>
        void HandleScoresScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                TransitionTo(startScreen);
            }
            CheckBackPressed(startScreen);
        }

        /// <summary>
        /// Left and right move the highlighted level. Enter on option 0 plays that level if it is
        /// unlocked; option 1, or Back, fades to the start screen.
        /// </summary>
        void HandleSelectScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.SelectRight))
            {
                _gameSave.LevelSelected = (_gameSave.LevelSelected + 1);
            }

            if (ih.PollActionPressed(InputHandler.InputActions.SelectLeft))
            {
                _gameSave.LevelSelected = (_gameSave.LevelSelected - 1);
            }

            // Keeps LevelSelected between 0 and HighScores.Length - 1. With five high-score slots,
            // 5 becomes 4 and -1 becomes 0. Because it runs every frame, an out-of-range value set
            // elsewhere, such as by the shop's back option, is corrected here.
            _gameSave.LevelSelected = ((_gameSave.LevelSelected < _gameSave.HighScores.Length) ? ((_gameSave.LevelSelected < 0) ? 0 : _gameSave.LevelSelected) : _gameSave.HighScores.Length - 1);

            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                if (levelSelectScreen.SelectedIndex == 0) // level select
                {
                    // Levels are unlocked in order from 0: with LevelsUnlocked at 2, only levels 0
                    // and 1 can start.
                    if (_gameSave.LevelSelected < _gameSave.LevelsUnlocked)
                    {
                        MediaPlayer.Play(_backgroundMusic);
                        _gameSave.Level = _gameSave.LevelSelected;
                        ResetGameScreen();
                        TransitionTo(gameplayScreen);
                    }
                    else
                    {
                        // Locked notification
                        GoToNotificationPopup(DialogPrompts.levelLocked);
                    }

                }
                if (levelSelectScreen.SelectedIndex == 1) // Home screen
                {
                    TransitionTo(startScreen);
                }
            }
            CheckBackPressed(startScreen);
        }

        /// <summary>
        /// Records the current screen so the popup can go back to it, and disables that screen
        /// without hiding it, so it stays drawn but idle underneath the popup.
        /// </summary>
        void GoToNotificationPopup(string message)
        {
            notificationPopup.SetMessage(message);
            notificationPopup.PreviousScreen = activeScreen;
            activeScreen.Enabled = false;
            activeScreen = notificationPopup;
            activeScreen.Show();
        }

        /// <summary>
        /// Options 0 to 9 each buy one level of an upgrade. The price of the next level is its
        /// entry in that upgrade's ShopPrices table, indexed by the current level. Purchases change
        /// only the in-memory save until option 10 or 11 writes it to disk. Option 10 saves and
        /// starts gameplay; option 11 saves and goes to level select.
        /// </summary>
        void HandleShopScreen()
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Enter))
            {
                // Comparing the level with the table length stops sales at the maximum: with a
                // three-entry table, levels 0, 1 and 2 can be bought, and at level 3 this block is
                // skipped before any lookup.
                if (shopScreen.SelectedIndex == 0 && ShopPrices.WeaponLevel.Length != _gameSave.WeaponLevel)
                {
                    int price = ShopPrices.WeaponLevel[_gameSave.WeaponLevel];
                    if (_gameSave.Coins >= price)
                    {
                        // Min caps the level at the table length and Max keeps coins from going
                        // below zero. Both are reached only after the coin check has passed.
                        _gameSave.WeaponLevel = Math.Min(_gameSave.WeaponLevel + 1, (ShopPrices.WeaponLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        // Shows the insufficient funds notice, which returns to the shop when it
                        // is dismissed.
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 1 && ShopPrices.WeaponSpeedLevel.Length != _gameSave.WeaponSpeedLevel)
                {
                    int price = ShopPrices.WeaponSpeedLevel[_gameSave.WeaponSpeedLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.WeaponSpeedLevel = Math.Min(_gameSave.WeaponSpeedLevel + 1, (ShopPrices.WeaponSpeedLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 2 && ShopPrices.SlowmoBarLevel.Length != _gameSave.SlowmoBarLevel)
                {
                    int price = ShopPrices.SlowmoBarLevel[_gameSave.SlowmoBarLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.SlowmoBarLevel = Math.Min(_gameSave.SlowmoBarLevel + 1, (ShopPrices.SlowmoBarLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 3 && ShopPrices.SlowmoSpeedLevel.Length != _gameSave.SlowmoSpeedLevel)
                {
                    int price = ShopPrices.SlowmoSpeedLevel[_gameSave.SlowmoSpeedLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.SlowmoSpeedLevel = Math.Min(_gameSave.SlowmoSpeedLevel + 1, (ShopPrices.SlowmoSpeedLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 4 && ShopPrices.MovementSpeedLevel.Length != _gameSave.MovementSpeedLevel)
                {
                    int price = ShopPrices.MovementSpeedLevel[_gameSave.MovementSpeedLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.MovementSpeedLevel = Math.Min(_gameSave.MovementSpeedLevel + 1, (ShopPrices.MovementSpeedLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 5 && ShopPrices.DroprateLevel.Length != _gameSave.DroprateLevel)
                {
                    int price = ShopPrices.DroprateLevel[_gameSave.DroprateLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.DroprateLevel = Math.Min(_gameSave.DroprateLevel + 1, (ShopPrices.DroprateLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 6 && ShopPrices.CoinMagnetLevel.Length != _gameSave.CoinMagnetLevel)
                {
                    int price = ShopPrices.CoinMagnetLevel[_gameSave.CoinMagnetLevel];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.CoinMagnetLevel = Math.Min(_gameSave.CoinMagnetLevel + 1, (ShopPrices.CoinMagnetLevel.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 7 && ShopPrices.Shield.Length != _gameSave.Shield)
                {
                    int price = ShopPrices.Shield[_gameSave.Shield];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.Shield = Math.Min(_gameSave.Shield + 1, (ShopPrices.Shield.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 8 && ShopPrices.Lives.Length != _gameSave.Lives)
                {
                    int price = ShopPrices.Lives[_gameSave.Lives];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.Lives = Math.Min(_gameSave.Lives + 1, (ShopPrices.Lives.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }
                if (shopScreen.SelectedIndex == 9 && ShopPrices.SuperBombs.Length != _gameSave.SuperBombs)
                {
                    int price = ShopPrices.SuperBombs[_gameSave.SuperBombs];
                    if (_gameSave.Coins >= price)
                    {
                        _gameSave.SuperBombs = Math.Min(_gameSave.SuperBombs + 1, (ShopPrices.SuperBombs.Length));
                        _gameSave.Coins = Math.Max(_gameSave.Coins - price, 0);
                    }
                    else
                    {
                        GoToNotificationPopup(DialogPrompts.insufficientFunds);
                    }
                }

                if (shopScreen.SelectedIndex == 10) // Menu button
                {
                    MediaPlayer.Play(_backgroundMusic);
                    _gameSaver.SaveGame(_gameSave);

                    // The gameplay screen is rebuilt after saving so that the new screen is built
                    // with the upgrades just bought.
                    ResetGameScreen();
                    TransitionTo(gameplayScreen);
                }
                if (shopScreen.SelectedIndex == 11) // Back button
                {
                    _gameSaver.SaveGame(_gameSave);
                    // Highlights the latest unlocked level; when LevelsUnlocked is 0 this is -1,
                    // which HandleSelectScreen clamps to 0.
                    _gameSave.LevelSelected = _gameSave.LevelsUnlocked - 1;
                    TransitionTo(levelSelectScreen);
                }
            }
        }

        #endregion

        /// <summary>
        /// Advances the fade by the frame's elapsed time, scaled so that one frame at 60 fps is one
        /// unit. At 60 fps, TTL goes from 10 to 0 over ten frames; on the next frame the screen
        /// swaps and TTL resets to 10 and drops to 9, ten frames later it reaches 0, and the frame
        /// after that clears isTransitioning. That is about 21 frames without input handling. At
        /// lower frame rates each step is larger, so the fade lasts about the same time in seconds.
        /// </summary>
        void UpdateTransition(GameTime gameTime)
        {
            // On phase 1, TTL decreases to 0 to
            //  switch to phase 2
            // On phase 2, TTL gets reset to max and the
            //  screen is able to transition, isTransitioning
            //  becomes false when TTL decreases to 0
            if (TTL <= 0 && secondTransitionPhase == true)
            {
                secondTransitionPhase = false;
                isTransitioning = false;
            }
            else if (TTL <= 0)
            {
                secondTransitionPhase = true;
                TTL = TTLMAX;

                ToggleScreen(transitionScreen);
            }

            TTL -= ((float)gameTime.ElapsedGameTime.TotalSeconds * 60f);
        }

        /// <summary>
        /// Only starts the fade; activeScreen does not change until the first phase ends. The
        /// screen being left is still the active one and gets no input meanwhile, because Update
        /// skips the handlers.
        /// </summary>
        void TransitionTo(GameScreen screen)
        {
            TTL = TTLMAX;
            isTransitioning = true;
            transitionScreen = screen;

        }

        /// <summary>
        /// Resets each menu's cursor before the swap so that a screen that has been left opens on
        /// its default option next time.
        /// </summary>
        void ToggleScreen(GameScreen screen)
        {
            // reset selected index on each screen
            startScreen.SelectedIndex = 0;
            optionsScreen.SelectedIndex = 0;
            // The shop cursor starts on option 10, which saves and starts gameplay, instead of on
            // an upgrade.
            shopScreen.SelectedIndex = 10;
            levelSelectScreen.SelectedIndex = 0;

            activeScreen.Hide();
            activeScreen = screen;
            activeScreen.Show();
        }

        /// <summary>
        /// Determines whether a key is pressed one time without holding
        /// </summary>
        /// <param name="key">Checks if it has been pressed</param>
        /// <returns>True if key has been pressed one time</returns>
        private bool CheckKey(Keys key)
        {
            // True only on the frame the key goes down; a key held across frames gives false from
            // the second frame onward.
            return keyboardState.IsKeyDown(key) &&
                   oldKeyboardState.IsKeyUp(key);
        }

        /// <summary>
        /// Back from a full screen fades to the given screen.
        /// </summary>
        private void CheckBackPressed(GameScreen screen)
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Back))
            {
                TransitionTo(screen);
            }
        }

        /// <summary>
        /// Back from a popup swaps to the given screen at once, with no fade, hiding the popup and
        /// showing the target.
        /// </summary>
        private void CheckClosePressed(GameScreen screen)
        {
            if (ih.PollActionPressed(InputHandler.InputActions.Back))
            {
                activeScreen.Hide();
                activeScreen = screen;
                activeScreen.Show();
            }
        }
        #region Game Rendering


        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            Resolution.BeginDraw();

            // Components share this sprite batch, so their Draw calls run between this Begin and
            // the End below, using the same blend state and the matrix that maps the 1440x900
            // virtual canvas to the window.
            _spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, Resolution.TransformationMatrix);

            // Sets the background for the entire game screen
            _spriteBatch.Draw(rect, new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight), new Color(63, 124, 182));

            // Go through all the components and draw() them.
            for (int i = Components.Count - 1; i >= 0; i--)
            {
                // Walks backwards so that the earliest-added components, the popups, are drawn
                // last and on top, and the gameplay screen, added last, is drawn first.
                if (Components[i] is DrawableGameComponent)
                    if (((DrawableGameComponent)Components[i]).Visible)
                        ((DrawableGameComponent)Components[i]).Draw(gameTime);
            }

            // The overlay's strength rises as the old screen fades out and falls as the new one
            // fades in. With TTLMAX at 10, TTL 9 in phase one gives alpha 1, an overlay of 0.1,
            // rising to 1 as TTL reaches 0. In phase two the formula reduces to TTL, so TTL 9
            // gives 0.9, falling to 0.
            float alpha = 1f;
            if (isTransitioning && secondTransitionPhase)
                alpha = TTLMAX - (TTLMAX - TTL);
            else
                alpha = TTLMAX - TTL;

            // The overlay uses the backdrop colour scaled by alpha/TTLMAX, so at full strength the
            // screen shows only the plain background, which is when the screen swap happens.
            if (isTransitioning)
                _spriteBatch.Draw(rect, new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight), new Color(63, 124, 182) * (alpha/TTLMAX));
            _spriteBatch.End();
        }
        #endregion
    }
}
