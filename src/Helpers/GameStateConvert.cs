/*
 * Maps a GameplayState to a short label string, with a fixed fallback label for any state the
 * switch does not list.
 */
using System;
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
    public static class GameStateConvert
    {
        /// <summary>
        /// Converts state of gameplay screen to a string
        /// </summary>
        /// <param name="state">Gameplay state to convert to string</param>
        /// <returns></returns>
        public static string StateAsString(GameplayState state)
        {
            string stateString = String.Empty;
            
            switch (state)
            { 
                // The label for ShowingIntroPrompts leaves out the word Intro, so it does not
                // match the enum member's name.
                case GameplayState.ShowingIntroPrompts:
                    return "ShowingPrompts";
                case GameplayState.ShowingWarning:
                    return "ShowingWarning";
                case GameplayState.Playing:
                    return "Playing";
                case GameplayState.WaitingForShipToExit:
                    return "WaitingForShipToExit";
                case GameplayState.ReadyForShop:
                    return "ReadyForShop";
                // Any other state value gets this fixed label instead of an exception.
                default:
                    return "Uknown";
            }

        }
    }
}
