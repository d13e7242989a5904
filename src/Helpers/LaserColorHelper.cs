/*
 * Picks random laser colors from the shared MathHelperExt.Rand and turns them into names.
 * ColorAsString falls back to a random color's name for any value it does not list.
 */
using System;
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
    public static class LaserColorHelper
    {
        
        /// <summary>
        /// Redraws from Rand.Next(1, 4) until the value differs from the one passed in, so the
        /// caller's color always changes. The loop runs at least once because the starting value
        /// equals old.
        /// </summary>
        public static void GetRandomColorTier1(ref LaserColor lColor)
        {
            int old = (int)lColor;
            while (((int)lColor) == old)
            {
                lColor = (LaserColor)MathHelperExt.Rand.Next(1, 4);
            }
        }

        public static LaserColor GetRandomColor()
        {
            // Draws 1 to 7 each name one color. Any other result gives LaserColor.Random.
            switch (MathHelperExt.Rand.Next(1, 8))
            {
                case 1:
                    return LaserColor.Blue;
                case 2:
                    return LaserColor.Green;
                case 3:
                    return LaserColor.Orange;
                case 4:
                    return LaserColor.Pink;
                case 5:
                    return LaserColor.Purple;
                case 6:
                    return LaserColor.Red;
                case 7:
                    return LaserColor.Yellow;
                default:
                    return LaserColor.Random; //Fail
            }
        }

        public static string ColorAsString(LaserColor color)
        {
            string sColor = string.Empty;
            switch (color)
            {
                case LaserColor.Blue:
                    return "Blue";
                case LaserColor.Green:
                    return "Green";
                case LaserColor.Orange:
                    return "Orange";
                case LaserColor.Pink:
                    return "Pink";
                case LaserColor.Purple:
                    return "Purple";
                case LaserColor.Red:
                    return "Red";
                case LaserColor.Yellow:
                    return "Yellow";
                // LaserColor.Random and other unlisted values get the name of a freshly drawn
                // color, so the same input can give different strings on different calls.
                default:
                    return ColorAsString(GetRandomColor());
            }
        }
    }
}
