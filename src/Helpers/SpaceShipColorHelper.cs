/*
 * Draws random spaceship colors over tiered ranges and turns colors into names. Tier1 redraws in
 * place until the color changes. Tiers 2 to 6 draw by raw cast, each allowing one more value than
 * the tier before. GetRandomColor maps draws 1 to 9 onto named colors, and ColorAsString names a
 * listed color, or a random one for anything else.
 */
using System;
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
    public static class SpaceShipColorHelper
    {
        /// <summary>
        /// Draws from Rand.Next(1, 5) until the value differs from the one passed in. If the
        /// incoming value is one that the draw never produces, the first draw ends the loop.
        /// </summary>
        public static void GetRandomColorTier1(ref SpaceShipColor eColor)
        {
            int old = (int)eColor;
            while (((int)eColor) == old)
            {
                eColor = (SpaceShipColor)MathHelperExt.Rand.Next(1, 5);
            }
        }

        /// <summary>
        /// The tier sets the second argument to Rand.Next: 6 for Tier2, rising by one per tier to
        /// 10 for Tier6. The result is cast straight to the enum.
        /// </summary>
        public static SpaceShipColor GetRandomColorTier2()
        {
            return (SpaceShipColor)MathHelperExt.Rand.Next(1, 6);
        }
        public static SpaceShipColor GetRandomColorTier3()
        {
            return (SpaceShipColor)MathHelperExt.Rand.Next(1, 7);
        }
        public static SpaceShipColor GetRandomColorTier4()
        {
            return (SpaceShipColor)MathHelperExt.Rand.Next(1, 8);
        }
        public static SpaceShipColor GetRandomColorTier5()
        {
            return (SpaceShipColor)MathHelperExt.Rand.Next(1, 9);
        }
        public static SpaceShipColor GetRandomColorTier6()
        {
            return (SpaceShipColor)MathHelperExt.Rand.Next(1, 10);
        }
        public static SpaceShipColor GetRandomColor()
        {
            // Draws 1 to 9 each name a color, Blue2 and Green2 included. Any other result gives
            // SpaceShipColor.Random.
            switch (MathHelperExt.Rand.Next(1, 10))
            {
                case 1:
                    return SpaceShipColor.Green;
                case 2:
                    return SpaceShipColor.Red;
                case 3:
                    return SpaceShipColor.Blue;
                case 4:
                    return SpaceShipColor.Yellow;
                case 5:
                    return SpaceShipColor.Orange;
                case 6:
                    return SpaceShipColor.Blue2;
                case 7:
                    return SpaceShipColor.Green2;
                case 8:
                    return SpaceShipColor.Purple;
                case 9:
                    return SpaceShipColor.White;
                default:
                    return SpaceShipColor.Random; //Fail
            }
        }

        public static string ColorAsString(SpaceShipColor color)
        {
            string sColor = string.Empty;
            switch (color)
            {
                case SpaceShipColor.Green:
                    return "Green";
                case SpaceShipColor.Red:
                    return "Red";
                case SpaceShipColor.Blue:
                    return "Blue";
                case SpaceShipColor.Yellow:
                    return "Yellow";
                case SpaceShipColor.Orange:
                    return "Orange";
                case SpaceShipColor.Blue2:
                    return "Blue2";
                case SpaceShipColor.Green2:
                    return "Green2";
                case SpaceShipColor.Purple:
                    return "Purple";
                case SpaceShipColor.White:
                    return "White";
                // SpaceShipColor.Random and other unlisted values get the name of a freshly drawn
                // color, so repeated calls may return different names.
                default:
                    return ColorAsString(GetRandomColor());
            }
        }
    }
}
