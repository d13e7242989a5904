/*
 * Fixed RGB shades for the five player colors, built as a new XNA Color on each access and
 * returned by PlayerColorHelper.ColorAsRgb.
 */
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
    public struct Color2 {
        public static Color PlayerWhite { get { return new Color(239, 239, 239); } }
        public static Color PlayerGreen { get { return new Color(70, 186, 114); } }
        public static Color PlayerBlack { get { return new Color(142, 98, 82); } }
        public static Color PlayerBlue { get { return new Color(44, 149, 209); } }
        public static Color PlayerOrange { get { return new Color(212, 88, 39); } }
    }
}
