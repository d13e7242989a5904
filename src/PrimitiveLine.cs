/*
 * Draws lines by stretching and rotating a 1x1 white texture with SpriteBatch, one Draw call per
 * segment between consecutive points. A single point list is kept: AddVector, InsertVector,
 * RemoveVector and CreateCircle build it, and Render draws it as an open polyline offset by
 * Position, using Colour and Depth at a thickness of one pixel. DrawRectangle and DrawCircle reuse
 * that same list as scratch space, so calling either one replaces any points built up beforehand.
 * DrawLine draws one segment without touching the list.
 */
using System;
using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer
{
    public class PrimitiveLine
    {
        #region Fields
        /// <summary>
        /// One white pixel, so each draw's tint is the colour drawn.
        /// </summary>
        private Texture2D pixel;
        /// <summary>
        /// Points are stored boxed in an ArrayList, so each read needs a cast back to Vector2.
        /// Consecutive entries form segments, so n points give n-1 lines.
        /// </summary>
        private ArrayList vectors;

        /// <summary>
        /// Tint used only by Render; the shape and line methods take their own colour argument.
        /// </summary>
        public Color Colour;
        /// <summary>
        /// Offset added to every point only in Render; the other drawing methods place their points
        /// without it.
        /// </summary>
        public Vector2 Position;
        /// <summary>
        /// Layer depth used by Render and DrawCircle; DrawLine and DrawRectangle take their own
        /// depth argument.
        /// </summary>
        public float Depth;
        #endregion

        #region Properties
        /// <summary>
        /// Counts points, not segments, so Render draws CountVectors - 1 segments.
        /// </summary>
        public int CountVectors
        {
            get { return vectors.Count; }
        }
        #endregion Properties

        /// <summary>
        /// Builds the 1x1 texture on the given device, so an instance can only be made once a
        /// GraphicsDevice exists; Position starts at the origin and Depth at 0.
        /// </summary>
        public PrimitiveLine(GraphicsDevice graphicsDevice, Color color)
        {
            pixel = new Texture2D(graphicsDevice, 1, 1);
            pixel.SetData(new[] { Color.White });

            Colour = color;
            Position = new Vector2(0, 0);
            Depth = 0.0f;

            vectors = new ArrayList();
        }

        #region Destructor
        ~PrimitiveLine()
        {

        }
        #endregion Destructor

        #region Methods
        public void AddVector(Vector2 vector)
        {
            vectors.Add(vector);
        }

        /// <summary>
        /// Index may range from 0 to CountVectors, where CountVectors appends; outside that
        /// ArrayList throws ArgumentOutOfRangeException.
        /// </summary>
        public void InsertVector(int index, Vector2 vector)
        {
            vectors.Insert(index, vector);
        }

        /// <summary>
        /// Removes only the first stored point equal in value to the argument; if none matches,
        /// nothing changes.
        /// </summary>
        public void RemoveVector(Vector2 vector)
        {
            vectors.Remove(vector);
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0 to CountVectors - 1.
        /// </summary>
        public void RemoveVector(int index)
        {
            vectors.RemoveAt(index);
        }

        public void ClearVectors()
        {
            vectors.Clear();
        }

        /// <summary>
        /// Each segment scales the pixel to (length, 1) and rotates it about its top-left corner
        /// placed at p1, so the one-pixel thickness lies to one side of the segment rather than
        /// centred on it.
        /// </summary>
        public void Render(SpriteBatch spriteBatch)
        {
            // With fewer than two points there is no segment to draw.
            if (vectors.Count < 2) return;

            for (int i = 1; i < vectors.Count; i++)
            {
                // Get vectors
                var p1 = (Vector2)vectors[i - 1];
                var p2 = (Vector2)vectors[i];

                // Calculate the distance and angle between the two vectors
                var distance = Vector2.Distance(p1, p2);
                // Atan2 of the delta gives the segment direction in radians; for p1 (0,0) and p2
                // (3,4) the distance is 5 and the angle about 0.927, so the pixel becomes a 5x1
                // strip turned by that angle.
                var angle = (float)Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

                // Stretch the pixel between the two vectors
                spriteBatch.Draw(pixel,
                    Position + p1,
                    null,
                    Colour,
                    angle,
                    Vector2.Zero,
                    new Vector2(distance, 1f),
                    SpriteEffects.None,
                    Depth);
            }
        }

        /// <summary>
        /// Works only from its arguments: it ignores Position, Colour, Depth and the point list,
        /// and width scales the pixel's second axis, so thicker lines grow to one side of p1-p2.
        /// </summary>
        public void DrawLine(SpriteBatch spriteBatch, Vector2 p1, Vector2 p2, Color color, int width = 1, float depth = 0)
        {
            // Calculate the distance and angle between the two vectors
            var distance = Vector2.Distance(p2, p1);
            var angle = (float)Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

            // Stretch the pixel between the two vectors
            spriteBatch.Draw(pixel,
                p1,
                null,
                color,
                angle,
                Vector2.Zero,
                new Vector2(distance, width),
                SpriteEffects.None,
                depth);
        }

        /// <summary>
        /// Fills the shared list with the four corners in order and then the first corner again, so
        /// the loop draws four segments that close the outline; clearing before and after discards
        /// any points previously added for Render.
        /// </summary>
        public void DrawRectangle(SpriteBatch spriteBatch, AngledRectangle angledRect, Color color, int width = 1, float depth = 0)
        {
            vectors.Clear();

            vectors.Add(angledRect.LowerLeft);
            vectors.Add(angledRect.LowerRight);
            vectors.Add(angledRect.UpperRight);
            vectors.Add(angledRect.UpperLeft);
            vectors.Add(angledRect.LowerLeft);

            for (var i = 1; i < vectors.Count; i++)
            {
                // Get vectors
                var p1 = (Vector2)vectors[i - 1];
                var p2 = (Vector2)vectors[i];

                // Calculate the distance and angle between the two vectors
                var distance = Vector2.Distance(p1, p2);
                var angle = (float)Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

                // Stretch the pixel between the two vectors
                spriteBatch.Draw(pixel,
                    p1,
                    null,
                    color,
                    angle,
                    Vector2.Zero,
                    new Vector2(distance, width),
                    SpriteEffects.None,
                    depth);
            }

            vectors.Clear();
        }

        /// <summary>
        /// Same closed walk as the AngledRectangle overload, going from top-left through top-right,
        /// bottom-right and bottom-left and back, with corners used as given and no Position
        /// offset.
        /// </summary>
        public void DrawRectangle(SpriteBatch spriteBatch, Rectangle rectangle, Color color, int width = 1, float depth = 0)
        {
            vectors.Clear();

            vectors.Add(new Vector2(rectangle.Left, rectangle.Top));
            vectors.Add(new Vector2(rectangle.Right, rectangle.Top));
            vectors.Add(new Vector2(rectangle.Right, rectangle.Bottom));
            vectors.Add(new Vector2(rectangle.Left, rectangle.Bottom));
            vectors.Add(new Vector2(rectangle.Left, rectangle.Top));

            for (var i = 1; i < vectors.Count; i++)
            {
                // Get vectors
                var p1 = (Vector2)vectors[i - 1];
                var p2 = (Vector2)vectors[i];

                // Calculate the distance and angle between the two vectors
                var distance = Vector2.Distance(p1, p2);
                var angle = (float)Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

                // Stretch the pixel between the two vectors
                spriteBatch.Draw(pixel,
                    p1,
                    null,
                    color,
                    angle,
                    Vector2.Zero,
                    new Vector2(distance, width),
                    SpriteEffects.None,
                    depth);
            }

            vectors.Clear();
        }

        /// <summary>
        /// Replaces the point list with a polygon centred on the origin, so Render draws it around
        /// Position. Angles step by TwoPi/sides from 0, and the angle-0 point is appended again to
        /// close the shape; with radius 10 and 4 sides the points run (10,0), (0,10), (-10,0),
        /// (0,-10), (10,0), up to float rounding. Zero sides makes the step infinite, leaving only
        /// the start point twice.
        /// </summary>
        public void CreateCircle(float radius, int sides)
        {
            vectors.Clear();

            var max = MathHelper.TwoPi;
            var step = max / sides;

            for (var theta = 0.0f; theta < max; theta += step)
                vectors.Add(new Vector2(radius * (float)Math.Cos(theta), radius * (float)Math.Sin(theta)));

            vectors.Add(new Vector2(radius * (float)Math.Cos(0), radius * (float)Math.Sin(0)));
        }

        /// <summary>
        /// Builds the same polygon as CreateCircle from circle.Radius, then draws it offset by
        /// circle.Center with one-pixel lines at the Depth field; the points remain in the shared
        /// list, so a later Render would draw them around Position instead.
        /// </summary>
        public void DrawCircle(SpriteBatch spriteBatch, Circle circle, int sides, Color color)
        {
            var radius = circle.Radius;

            vectors.Clear();

            var max = MathHelper.TwoPi;
            var step = max / sides;

            for (var theta = 0.0f; theta < max; theta += step)
                vectors.Add(new Vector2(radius * (float)Math.Cos(theta), radius * (float)Math.Sin(theta)));

            vectors.Add(new Vector2(radius * (float)Math.Cos(0), radius * (float)Math.Sin(0)));

            if (vectors.Count < 2) return;

            for (var i = 1; i < vectors.Count; i++)
            {
                // Get vectors
                var p1 = (Vector2)vectors[i - 1];
                var p2 = (Vector2)vectors[i];

                // Calculate the distance and angle between the two vectors
                var distance = Vector2.Distance(p1, p2);
                var angle = (float)Math.Atan2(p2.Y - p1.Y, p2.X - p1.X);

                // Stretch the pixel between the two vectors
                spriteBatch.Draw(pixel,
                    circle.Center + p1,
                    null,
                    color,
                    angle,
                    Vector2.Zero,
                    new Vector2(distance, 1f),
                    SpriteEffects.None,
                    Depth);
            }
        }
        #endregion Methods
    }
}
