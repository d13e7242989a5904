/*
 * Picks random player colors and turns a PlayerColor into a name or, through Color2, an RGB value.
 * Both converters fall back to a random color for an unlisted value.
 */
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
    public static class PlayerColorHelper
    {
        public static PlayerColor GetRandomColor()
        {
            // The draw is cast straight to the enum, so which colors can come out depends on the
            // enum's numeric values.
            return (PlayerColor)MathHelperExt.Rand.Next(0, 5);
        }

        public static string ColorAsString(PlayerColor color)
        {
            switch (color)
            {
                case PlayerColor.Green:
                    return "Green";
                case PlayerColor.Blue:
                    return "Blue";
                case PlayerColor.Orange:
                    return "Orange";
                case PlayerColor.Black:
                    return "Black";
                case PlayerColor.White:
                    return "White";
                // An unlisted value gets the name of a randomly drawn color, and the recursion
                // repeats until the draw is a listed one.
                default:
                    return ColorAsString(GetRandomColor());
            }
        }

        public static Color ColorAsRgb(PlayerColor color)
        {
            switch (color)
            {
                case PlayerColor.Green:
                    return Color2.PlayerGreen;
                case PlayerColor.Blue:
                    return Color2.PlayerBlue;
                case PlayerColor.Orange:
                    return Color2.PlayerOrange;
                case PlayerColor.Black:
                    return Color2.PlayerBlack;
                case PlayerColor.White:
                    return Color2.PlayerWhite;
                // This fallback draws its own random color, separate from the one in
                // ColorAsString, so for one unlisted input the name and the RGB need not match.
                default:
                    return ColorAsRgb(GetRandomColor());
            }
        }
    }
}
