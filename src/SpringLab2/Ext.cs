/*
 * Vector2 and float extensions: a NaN check on X or Y, and a clamp to a closed range.
 */
using Microsoft.Xna.Framework;

namespace SpringLab2
{
    public static class Ext
    {
        public static bool IsNan(this Vector2 vec)
        {
            return float.IsNaN(vec.X) || float.IsNaN(vec.Y);
        }

        /// <summary>
        /// Bounds are inclusive: 5 clamped to [0, 5] comes back as 5.
        /// </summary>
        public static float Clamp(this float source, float min, float max)
        {
            if (source < min)
            {
                return min;
            }
            else if (source > max)
            {
                return max;
            }
            else
            {
                return source;
            }
        }
    }
}
