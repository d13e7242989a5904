/*
 * Holds one player's saved state as public fields: progress, upgrade levels, inventory, display
 * and audio settings, high scores and input bindings. The field initializers are the defaults for
 * a fresh save, such as 500 coins, 3 lives, 3 super bombs and 5 unlocked levels. Both binding
 * lists pair an input action with a key or button and start empty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Soccer.Helpers;

namespace Soccer.GameManagement
{
    public class GameSave
    {
        public int Level = 0;
        public int LevelsUnlocked = 5;
        public int LevelSelected = 0;
        public float Score = 0;
        public int Coins = 500;
        public int WeaponLevel = 0;
        public int WeaponSpeedLevel = 0;
        public int SlowmoBarLevel = 0;
        public int SlowmoSpeedLevel = 0;
        public int MovementSpeedLevel = 0;
        public int DroprateLevel = 0;
        public int CoinMagnetLevel = 0;
        public int Shield = 0;
        public int Lives = 3;
        public int SuperBombs = 3;

        public int ResolutionHeight = 960;
        public bool IsFullScreen = false;

        public int MusicVolume = 6;
        public int SfxVolume = 9;

        public int[] HighScores = { 0, 1, 2 };

        public List<KeyValuePair2<InputHandler.InputActions, Keys>> keyBinds = new List<KeyValuePair2<InputHandler.InputActions, Keys>>();

        public List<KeyValuePair2<InputHandler.InputActions, Buttons>> buttonBinds = new List<KeyValuePair2<InputHandler.InputActions, Buttons>>();
    }
}
