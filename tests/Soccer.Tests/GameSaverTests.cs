/*
 * Round-trips a GameSave through GameSaver, and checks what LoadGame returns when nothing has been
 * saved. A saved game is read back by a new saver only after the saving one has run Update.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Input;
using Soccer.GameManagement;
using Soccer.Helpers;
using Xunit;

namespace Soccer.Tests
{
    public class GameSaverTests
    {
        public GameSaverTests()
        {
            // xUnit builds a new instance for every test, so each test gets its own fresh, empty
            // directory as XDG_DATA_HOME, and the defaults test finds no earlier save.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory("soccer-tests").FullName);
        }

        [Fact]
        public void ASavedGame_LoadsBackInANewSaver()
        {
            var save = new GameSave { MusicVolume = 2, SfxVolume = 7, LevelSelected = 2, Coins = 12, IsFullScreen = true, HighScores = new[] { 5, 6, 7 } };
            save.keyBinds.Add(new KeyValuePair2<InputHandler.InputActions, Keys>(InputHandler.InputActions.MovementLeft, Keys.A));
            save.buttonBinds.Add(new KeyValuePair2<InputHandler.InputActions, Buttons>(InputHandler.InputActions.ToggleSlowmo, Buttons.X));

            var saver = new GameSaver();
            saver.SaveGame(save);
            // Before Update, a new saver still loads the default music volume of 6 rather than the
            // saved 2, so writing the save waits for Update.
            Assert.Equal(6, new GameSaver().LoadGame().MusicVolume);
            saver.Update();

            GameSave loaded = new GameSaver().LoadGame();
            Assert.Equal((2, 7, 2, 12, true), (loaded.MusicVolume, loaded.SfxVolume, loaded.LevelSelected, loaded.Coins, loaded.IsFullScreen));
            Assert.Equal(new[] { 5, 6, 7 }, loaded.HighScores);
            // The bind lists are compared element by element, in order.
            Assert.Equal(save.keyBinds, loaded.keyBinds);
            Assert.Equal(save.buttonBinds, loaded.buttonBinds);
        }

        [Fact]
        public void WithNoSave_LoadGameGivesTheDefaults()
        {
            GameSave loaded = new GameSaver().LoadGame();
            Assert.Equal((6, 9, 0, 500), (loaded.MusicVolume, loaded.SfxVolume, loaded.Level, loaded.Coins));
            Assert.Empty(loaded.keyBinds);
        }
    }
}
