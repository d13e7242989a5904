using System;
using Microsoft.Xna.Framework;
using Soccer.Helpers;

namespace Soccer
{
    /// <summary>
    /// Collision circle of a ball. A struct, so Ball2D can copy it, move the copy and write it
    /// back. Circles that only touch do not overlap.
    /// </summary>
    public struct Circle
    {
        public Vector2 Center { get; set; }
        public float Radius { get; private set; }

        public Circle(Vector2 center, float radius) : this()
        {
            Center = center;
            Radius = radius;
        }

        public bool Intersect(Circle circle)
        {
            return Vector2.Distance(Center, circle.Center) < Radius + circle.Radius;
        }

        /// <summary>
        /// Works in the rectangle's own frame: the centre is turned back by the rectangle's angle.
        /// Corner when the nearest point of the rectangle is a corner, XAxis when it lies on the
        /// left or right edge, YAxis on the top or bottom edge. A centre inside the rectangle
        /// counts against the edge it is nearest to.
        /// </summary>
        public RectangleCollision Intersect(AngledRectangle rectangle)
        {
            Vector2 local = Center.RotateVector(rectangle.Center, rectangle.Angle) - rectangle.Center;
            float halfWidth = rectangle.Width / 2f;
            float halfHeight = rectangle.Height / 2f;
            float outsideX = Math.Abs(local.X) - halfWidth;
            float outsideY = Math.Abs(local.Y) - halfHeight;

            Vector2 nearest = new Vector2(MathHelper.Clamp(local.X, -halfWidth, halfWidth), MathHelper.Clamp(local.Y, -halfHeight, halfHeight));
            if (Vector2.Distance(local, nearest) >= Radius)
                return RectangleCollision.NoCollision;

            if (outsideX > 0 && outsideY > 0)
                return RectangleCollision.Corner;
            if (outsideX > 0)
                return RectangleCollision.XAxis;
            if (outsideY > 0)
                return RectangleCollision.YAxis;
            return outsideX > outsideY ? RectangleCollision.XAxis : RectangleCollision.YAxis;
        }

        /// <summary>
        /// True when the circle overlaps the rectangle at all.
        /// </summary>
        public bool Intersect2(AngledRectangle rectangle)
        {
            return Intersect(rectangle) != RectangleCollision.NoCollision;
        }
    }
}
