/*
 * Plays a whole game through GameRunner as a player would, with key presses, mouse moves and
 * virtual pad sticks, then reads private screens and fields on the game's thread to check the
 * result. Most tests start on Game2's start screen and walk menus by counting Down presses from
 * the first item. After each screen change they wait 0.6 s of game time, 36 updates and a frame,
 * before checking which screen is active.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Soccer.GameManagement;
using Soccer.ScreenManagement;
using Xunit;

namespace Soccer.Tests
{
    /// <summary>
    /// One test a job, through the running game as a player uses it.
    /// </summary>
    public class GameJobsTests
    {
        /// <summary>
        /// Reads Game2's private _gameSave by reflection, where LevelSelected is kept.
        /// </summary>
        static GameSave Save(Game2 game)
        {
            return GameRunner.Field<GameSave>(game, "_gameSave");
        }

        [Fact]
        public void Start_ShowsTheStartScreenWithItsMenu()
        {
            using (var game = new GameRunner())
            {
                // The runner's constructor has already waited five frames, so the first screen is
                // showing.
                Assert.True(game.IsActive("startScreen"));
                string[] items = game.Read(g => GameRunner.Field<MenuComponent>(GameRunner.Screen(g, "startScreen"), "menuComponent")._menuItems);
                Assert.Equal(new[] { "Play", "Options", "Credits", "Exit" }, items);

                // The menu's panel is sized by measuring its items: a space measures what Draw
                // advances for it, a glyph's width and spacing.
                Letters2 letters = game.Read(g => GameRunner.Field<Letters2>(GameRunner.Field<MenuComponent>(GameRunner.Screen(g, "startScreen"), "menuComponent"), "_letters2"));
                Assert.Equal(letters.GetWidth("AAA"), letters.GetWidth("A A"));
            }
        }

        [Fact]
        public void Game1_LoadsItsPlayerAndRuns()
        {
            // Game1 comes from create instead of Game2; an exception it throws while running is
            // rethrown by Frames.
            using (var game = new GameRunner(create: () => new Game1()))
            {
                game.Frames(30);
                Assert.False(game.Exited);
            }
        }

        [Fact]
        public void Quit_NoReturnsToTheStartScreen_YesEndsTheGame()
        {
            using (var game = new GameRunner())
            {
                // Tab on the start screen opens the quit popup; Right then Return picks its second
                // choice.
                game.Press("Tab");
                Assert.True(game.IsActive("quitPopup"));
                game.Press("Right");
                game.Press("Return");
                Assert.True(game.IsActive("startScreen"));

                // Three Downs move from Play to Exit, the fourth item, which opens the same popup,
                // where Return takes the first choice.
                for (int i = 0; i < 3; i++)
                    game.Press("Down");
                game.Press("Return");
                Assert.True(game.IsActive("quitPopup"));
                game.Press("Return");
                // Frames stops waiting once the game has exited, so ten frames is only an upper
                // bound.
                game.Frames(10);
                Assert.True(game.Exited);
            }
        }

        [Fact]
        public void Options_ChangeResolutionFullscreenAndVolumes_BackReturnsHome()
        {
            using (var game = new GameRunner())
            {
                game.Press("Down");
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("optionsScreen"));

                int height = game.Read(g => Resolution.Height);
                // Only a change of height is checked, not which resolution comes next.
                game.Press("Right");
                Assert.NotEqual(height, game.Read(g => Resolution.Height));

                game.Press("Down");
                // Each Return toggles fullscreen, so the second one restores windowed mode.
                game.Press("Return");
                Assert.True(game.Read(g => Resolution.IsFullScreen));
                game.Press("Return");
                Assert.False(game.Read(g => Resolution.IsFullScreen));

                game.Press("Down");
                float music = game.Read(g => MediaPlayer.Volume);
                // Each Left or Right steps the music volume by 0.1, so Left then two Rights ends
                // 0.1 above the start.
                game.Press("Left");
                Assert.Equal(music - 0.1f, game.Read(g => MediaPlayer.Volume), 3);
                game.Press("Right");
                game.Press("Right");
                Assert.Equal(music + 0.1f, game.Read(g => MediaPlayer.Volume), 3);

                game.Press("Down");
                float sfx = game.Read(g => SoundEffect.MasterVolume);
                game.Press("Left");
                Assert.Equal(sfx - 0.1f, game.Read(g => SoundEffect.MasterVolume), 3);

                // The last row, Back, returns to the start screen.
                game.Press("Down");
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("startScreen"));
            }
        }

        [Fact]
        public void Credits_OpenFromTheStartScreen_EnterReturns()
        {
            using (var game = new GameRunner())
            {
                // Two Downs reach Credits, the third item.
                game.Press("Down");
                game.Press("Down");
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("creditsScreen"));
                // The menu starts on Back, and Up moves off it.
                Func<Game2, int> selected = g => GameRunner.Field<MenuComponent4>(GameRunner.Screen(g, "creditsScreen"), "menuComponent").SelectedIndex;
                Assert.Equal(4, game.Read(selected));
                game.Press("Up");
                Assert.Equal(3, game.Read(selected));
                // Return at index 3 still leads back to the start screen.
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("startScreen"));
            }
        }

        [Fact]
        public void LevelSelect_MovesWithinTheLevels_BeginStartsThatLevel()
        {
            using (var game = new GameRunner())
            {
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("levelSelectScreen"));

                // Left at the first level stays at 0, and three Rights stop at 2, so the selection
                // is held at both ends.
                game.Press("Left");
                Assert.Equal(0, game.Read(g => Save(g).LevelSelected));
                for (int i = 0; i < 3; i++)
                    game.Press("Right");
                Assert.Equal(2, game.Read(g => Save(g).LevelSelected));
                game.Press("Left");
                Assert.Equal(1, game.Read(g => Save(g).LevelSelected));

                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("gameplayScreen"));
                // The level started carries the selected index as its LevelNumber.
                Assert.Equal(1, game.Read(g => GameRunner.Level(g).LevelNumber));
            }
        }

        [Fact]
        public void Match_TwoPadsMakeTwoPlayers_TheStickMovesPlayerOne()
        {
            // Two virtual pads give the level two players.
            using (var game = new GameRunner(pads: 2))
            {
                game.StartMatch(0);
                Assert.Equal(2, game.Read(g => GameRunner.Level(g).Players.Count));
                game.Seconds(3);

                Vector2 before = game.Read(g => GameRunner.Level(g).Players[0].Position);
                // Full left stick for half a second: at 5 pixels per frame, 30 updates walk up to
                // 150 pixels, and more than 50 is required.
                game.Stick(0, false, -1, 0);
                game.Seconds(0.5);
                game.Stick(0, false, 0, 0);
                Vector2 after = game.Read(g => GameRunner.Level(g).Players[0].Position);
                Assert.True(after.X < before.X - 50, before + " -> " + after);
            }
        }

        [Fact]
        public void Winner_TheBallHeldInAGoalFillsItsBar_TheNotificationNamesTheWinner()
        {
            using (var game = new GameRunner())
            {
                game.StartMatch(0);
                // (720, 450) is the centre of the 1440 by 900 virtual screen, and (60, 450) lies
                // near its left edge.
                game.MouseTo(new Vector2(720, 450));
                game.MouseButton(3, true);
                game.MouseButton(3, false);
                game.MouseTo(new Vector2(60, 450));
                game.Seconds(2);
                // Score1 only has to have started filling after two seconds.
                Assert.True(game.Read(g => GameRunner.Field<float>(GameRunner.Level(g), "Score1")) > 0);

                game.Seconds(5);
                Assert.True(game.IsActive("notificationPopup"));
                Assert.Equal("player 2 wins", game.Read(g => GameRunner.Field<string>(GameRunner.Screen(g, "notificationPopup"), "_message")));
                game.Press("Return");
                Assert.True(game.IsActive("gameplayScreen"));
                game.MouseButton(1, true);
                game.MouseButton(1, false);
            }
        }

        [Fact]
        public void Home_TabInAMatch_NoReturnsToIt_YesGoesHome()
        {
            using (var game = new GameRunner())
            {
                game.StartMatch(0);
                // Right then Return takes the popup's second choice and stays in the match.
                game.Press("Tab");
                Assert.True(game.IsActive("backToHomePopup"));
                game.Press("Right");
                game.Press("Return");
                Assert.True(game.IsActive("gameplayScreen"));

                game.Press("Tab");
                // Return on the first choice goes home, checked after the screen change.
                game.Press("Return");
                game.Seconds(0.6);
                Assert.True(game.IsActive("startScreen"));
            }
        }
    }
}
