/*
 * Models a rectangle rotated about its center and tests overlap using the separating axis theorem.
 * Each corner property rotates that corner's offset from the integer Center by Angle. Intersects
 * takes two edge directions from each rectangle as axes. For each axis, IsAxisCollision projects
 * all eight corners through GenerateScalar and compares the two ranges, and a single axis where
 * the ranges do not meet proves the rectangles apart.
 */
using System;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer
{
    public class AngledRectangle
    {
        /// <summary>
        /// Holds the unrotated bounds; Angle is applied only when corners are computed, so Center,
        /// Width and Height ignore it.
        /// </summary>
        Rectangle _rectangle;

        /// <summary>
        /// Passed straight to Math.Cos and Math.Sin, so it is in radians; only the constructors set
        /// it.
        /// </summary>
        public float Angle { get; private set; }


        public AngledRectangle(int x, int y, int width, int height, float angle = 0f)
        {
            _rectangle = new Rectangle(x, y, width, height);
            Angle = angle;
        }

        public AngledRectangle(Rectangle rectangle, float angle)
        {
            _rectangle = rectangle;
            Angle = angle;
        }

        public Vector2 Center
        {
            get
            {
                return new Vector2(_rectangle.Center.X, _rectangle.Center.Y);
            }
        }

        public int Width
        {
            get
            {
                return _rectangle.Width;
            }
        }

        public int Height
        {
            get
            {
                return _rectangle.Height;
            }
        }

        /// <summary>
        /// Each corner takes its offset from Center, negates y so it grows upward, rotates by
        /// Angle, then negates y back and adds Center. Example: bounds (0,0,10,20) at Angle 0 give
        /// Center (5,10), x = -5 + 5 = 0 and y = 10 + 10 = 20, so (0,20). The int casts truncate
        /// toward zero.
        /// </summary>
        public Vector2 LowerLeft
        {
            get
            {
                double x = ((_rectangle.Left - _rectangle.Center.X) * Math.Cos(-Angle) - (-(_rectangle.Center.Y) - -(_rectangle.Top)) * Math.Sin(-Angle)) + _rectangle.Center.X;
                double y = -(-(_rectangle.Center.Y) - -(_rectangle.Top)) * Math.Cos(-Angle) - (_rectangle.Left - _rectangle.Center.X) * Math.Sin(-Angle) + _rectangle.Center.Y;

                return new Vector2((int)x, (int)y);
            }
        }

        public Vector2 LowerRight
        {
            get
            {
                double x = ((_rectangle.Right - _rectangle.Center.X) * Math.Cos(-Angle) - (-(_rectangle.Center.Y) - -(_rectangle.Top)) * Math.Sin(-Angle)) + _rectangle.Center.X;
                double y = -(-(_rectangle.Center.Y) - -(_rectangle.Top)) * Math.Cos(-Angle) - (_rectangle.Right - _rectangle.Center.X) * Math.Sin(-Angle) + _rectangle.Center.Y;

                return new Vector2((int)x, (int)y);
            }
        }

        public Vector2 UpperLeft
        {
            get
            {
                double x = ((_rectangle.Left - _rectangle.Center.X) * Math.Cos(-Angle) - (-(_rectangle.Center.Y) - -(_rectangle.Bottom)) * Math.Sin(-Angle)) + _rectangle.Center.X;
                double y = -(-(_rectangle.Center.Y) - -(_rectangle.Bottom)) * Math.Cos(-Angle) - (_rectangle.Left - _rectangle.Center.X) * Math.Sin(-Angle) + _rectangle.Center.Y;

                return new Vector2((int)x, (int)y);
            }
        }

        public Vector2 UpperRight
        {
            get
            {
                double x = ((_rectangle.Right - _rectangle.Center.X) * Math.Cos(-Angle) - (-(_rectangle.Center.Y) - -(_rectangle.Bottom)) * Math.Sin(-Angle)) + _rectangle.Center.X;
                double y = -(-(_rectangle.Center.Y) - -(_rectangle.Bottom)) * Math.Cos(-Angle) - (_rectangle.Right - _rectangle.Center.X) * Math.Sin(-Angle) + _rectangle.Center.Y;

                return new Vector2((int)x, (int)y);
            }
        }

        public bool Intersects(Rectangle rectangle)
        {
            return Intersects(new AngledRectangle(rectangle, 0f));
        }

        /// <summary>
        /// Two adjacent edges per rectangle suffice, because opposite edges are parallel and give
        /// the same axis.
        /// </summary>
        public bool Intersects(AngledRectangle rectangle)
        {
            List<Vector2> axes = new List<Vector2>();
            axes.Add(this.LowerRight - this.LowerLeft);
            axes.Add(this.LowerRight - this.UpperRight);
            axes.Add(rectangle.LowerLeft - rectangle.UpperLeft);
            axes.Add(rectangle.LowerLeft - rectangle.LowerRight);

            foreach (var axis in axes)
            {
                if (!IsAxisCollision(rectangle, axis))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// thisAxisScalars holds the argument's corners and otherAxisScalars holds this instance's;
        /// the test is symmetric, so the labels do not change the result.
        /// </summary>
        private bool IsAxisCollision(AngledRectangle rectangle, Vector2 axis)
        {
            List<int> thisAxisScalars = new List<int>();
            thisAxisScalars.Add(GenerateScalar(rectangle.LowerLeft, axis));
            thisAxisScalars.Add(GenerateScalar(rectangle.LowerRight, axis));
            thisAxisScalars.Add(GenerateScalar(rectangle.UpperLeft, axis));
            thisAxisScalars.Add(GenerateScalar(rectangle.UpperRight, axis));

            List<int> otherAxisScalars = new List<int>();
            otherAxisScalars.Add(GenerateScalar(this.LowerLeft, axis));
            otherAxisScalars.Add(GenerateScalar(this.LowerRight, axis));
            otherAxisScalars.Add(GenerateScalar(this.UpperLeft, axis));
            otherAxisScalars.Add(GenerateScalar(this.UpperRight, axis));

            int thisMin = thisAxisScalars.Min();
            int thisMax = thisAxisScalars.Max();
            int otherMin = otherAxisScalars.Min();
            int otherMax = otherAxisScalars.Max();

            // Together the branches accept every overlap, and touching counts as overlap. Ranges
            // [0,10] and [2,5] fail the first test (5 < 10) but pass the second; ranges [0,5] and
            // [6,10] fail both, so this axis separates them.
            if (otherMin <= thisMax && otherMax >= thisMax)
                return true;
            else if (thisMin <= otherMax && thisMax >= otherMax)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Projecting and then dotting with the axis again equals the plain dot product. Corner
        /// (3,4) and axis (2,0) give dotP 6, axisMag 4, l 1.5, orthoProj (3,0) and scalar 6.
        /// Scalars are compared only on the same axis, so an unnormalised axis is harmless. A
        /// zero-length axis makes axisMag 0, and the int cast of the non-finite result is
        /// unspecified.
        /// </summary>
        private int GenerateScalar(Vector2 rectangleCorner, Vector2 axis)
        {
            float dotP = rectangleCorner.X * axis.X + rectangleCorner.Y * axis.Y;
            float axisMag = axis.X * axis.X + axis.Y * axis.Y;
            float l = dotP / axisMag;

            Vector2 orthoProj = new Vector2(l * axis.X, l * axis.Y);

            float scalar = axis.X * orthoProj.X + axis.Y * orthoProj.Y;

            return (int)scalar;
        }
    }
}
