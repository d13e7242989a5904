/*
 * Holds the fixed texts for confirmation and notice dialogs, and the button label sets to pair
 * with them. Each '\n' inside a message starts a new display line wherever a caller splits on it,
 * as PopUpScreen.Draw does.
 */
namespace Soccer.GameManagement
{
    public static class DialogPrompts
    {
        public static string quitGame = "Are you sure you\nwant to quit?";
        public static string newGame = "Starting a new game will\ndelete the currently\nsaved game. Continue?";
        public static string backToHome = "Go back to start screen?";

        public static string insufficientFunds = "You don't have enough coins\nto purchase that";
        public static string levelLocked = "This planet is locked, you have\nto defeat the boss from the \nprevious planet to this planet!";
    }

    public static class DialogOptions
    {
        /// <summary>
        /// These arrays are shared instances, so changing one element changes it for every dialog
        /// that uses the array.
        /// </summary>
        public static string[] YesNo = { "Yes", "No" };
        public static string[] Okay = { "Okay" };
        public static string[] OkayNah = { "Okay", "Nah" };
        public static string[] Continue = { "Continue" };
    }
}
