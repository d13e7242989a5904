/*
 * Gathers stateless helpers for three jobs. Two compute overlap depth between an angled rectangle
 * and a circle. Two push apart and bounce a pair of balls. One gives the older optional-argument
 * SpriteBatch.Draw call style that the leg and prop classes use.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SpringLab2;
using System;

namespace Soccer
{
  public static class Extensions
  {
    /// <summary>
    /// Treats both shapes as boxes. The rectangle is read through Width, Height and Center only, so
    /// its angle plays no part, and the circle counts as a square whose side is twice its radius.
    /// Example: a 10x10 rectangle at (0,0) and a radius-4 circle at (3,0) give distanceX -3, so
    /// depthX is -9+3 = -6. distanceY is 0, which falls to the else branch and gives depthY -9.
    /// </summary>
    public static Vector2 GetIntersectionDepth(this AngledRectangle rect, Circle circle)
    {
      var halfWidth = rect.Width / 2f;
      var halfHeight = rect.Height / 2f;
      var circleRadius = circle.Radius;
      var rectCenter = rect.Center;
      var circleCenter = circle.Center;
      var distanceX = rectCenter.X - circleCenter.X;
      var distanceY = rectCenter.Y - circleCenter.Y;
      var minDistanceX = halfWidth + circleRadius;
      var minDistanceY = halfHeight + circleRadius;

      // Zero means the boxes are apart on at least one axis.
      if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY) return Vector2.Zero;

      var depthX = distanceX > 0f ? minDistanceX - distanceX : -minDistanceX - distanceX;
      var depthY = distanceY > 0f ? minDistanceY - distanceY : -minDistanceY - distanceY;
      return new Vector2(depthX, depthY);
    }

    /// <summary>
    /// Runs the same test with the difference taken circle minus rectangle, so every sign is
    /// mirrored relative to the overload above.
    /// </summary>
    public static Vector2 GetIntersectionDepth(this Circle circle, AngledRectangle rect)
    {
      var radius = circle.Radius;
      var halfWidth = rect.Width / 2f;
      var halfHeight = rect.Height / 2f;
      var circleCenter = circle.Center;
      var rectCenter = rect.Center;
      var distanceX = circleCenter.X - rectCenter.X;
      var distanceY = circleCenter.Y - rectCenter.Y;
      var minDistanceX = radius + halfWidth;
      var minDistanceY = radius + halfHeight;

      if (Math.Abs(distanceX) >= minDistanceX || Math.Abs(distanceY) >= minDistanceY) return Vector2.Zero;

      var depthX = distanceX > 0f ? minDistanceX - distanceX : -minDistanceX - distanceX;
      var depthY = distanceY > 0f ? minDistanceY - distanceY : -minDistanceY - distanceY;
      return new Vector2(depthX, depthY);
    }

    #region reaction
    /// <summary>
    /// Only ball1 moves: it is pushed away from ball2 along the line between their centers by the
    /// overlap. Example: radii 5 and 5 with centers 8 apart give an overlap of 2, so ball1 moves 2
    /// units out and the balls just touch.
    /// </summary>
    public static void UncollideWith(this Ball2D ball1, Ball2D ball2)
    {
      var distanceBetweenBallsCenter = Vector2.Distance(ball1.CenterPosition, ball2.CenterPosition);
      var differenceInRadii = ball1.BoundingCircle.Radius + ball2.BoundingCircle.Radius - distanceBetweenBallsCenter;

      if (differenceInRadii > 0)
      {
        Vector2 unitVectorBetweenBallsCenter = (ball1.CenterPosition - ball2.CenterPosition) / distanceBetweenBallsCenter;
        ball1.CenterPosition += unitVectorBetweenBallsCenter * differenceInRadii;
      }
    }

    // refactored from http://gamedev.stackexchange.com/a/17336/19607
    public static void HandleElasticCollisionWith(this Ball2D ball1, Ball2D ball2)
    {
      try
      {
        Ball2D one = ball1;
        Ball2D two = ball2;
        // Unit vector along the line of centers. Each velocity is split into a part along it (vA,
        // vB) and a perpendicular part (vC, vD). The perpendicular part passes through the
        // collision unchanged.
        Vector2 tempCenterA = one.CenterPosition - two.CenterPosition;
        tempCenterA *= 1f / tempCenterA.Length();

        float A = Vector2.Dot(tempCenterA, one.Velocity);

        Vector2 vA = tempCenterA * A;

        Vector2 vC = one.Velocity - vA;

        float B = Vector2.Dot(tempCenterA, two.Velocity);

        Vector2 vB = tempCenterA * B;

        Vector2 vD = two.Velocity - vB;

        // Signed speeds along the line of centers.
        float F1 = vA.Length() * Math.Sign(A);
        float F2 = vB.Length() * Math.Sign(B);

        if (F1 != 0f && F2 != 0f)
        {
          // F is twice the mass-weighted mean normal speed, so F - F1 and F - F2 are the speeds
          // after impact, and vA and vB are rescaled by the ratio. Example: masses 1 and 1 with F1
          // 3 and F2 -1 give F 2, so the new speeds are -1 and 3, a swap.
          float F = 2f * (one.Mass * F1 + two.Mass * F2) / (one.Mass + two.Mass);
          float AA = F - F1;
          float BB = F - F2;
          vA *= AA / F1;
          vB *= BB / F2;
        }
        else
        {
          // View http://en.wikipedia.org/wiki/Elastic_collision#One-Dimensional_Newtonian
          // for the origin of the following equations
          float SumMass = one.Mass + two.Mass;
          Vector2 VaB = (vA * (one.Mass - two.Mass) + 2f * two.Mass * vB) / SumMass;
          Vector2 VbB = (vB * (two.Mass - one.Mass) + 2f * one.Mass * vA) / SumMass;
          vA = VaB;
          vB = VbB;
        }
        // Recombines each new normal part with its untouched perpendicular part.
        one.Velocity = vA + vC;
        two.Velocity = vB + vD;
      }
      catch (Exception)
      {

      }
    }
    #endregion

    /// <summary>
    /// The optional-argument SpriteBatch.Draw of older MonoGame, forwarded to 3.8's overloads: a
    /// destination rectangle wins over a position, and scale applies only with a position.
    /// </summary>
    public static void Draw(this SpriteBatch spriteBatch, Texture2D texture, Vector2? position = null, Rectangle? destinationRectangle = null,
      Rectangle? sourceRectangle = null, Vector2? origin = null, float rotation = 0f, Vector2? scale = null, Color? color = null,
      SpriteEffects effects = SpriteEffects.None, float layerDepth = 0f)
    {
      if (destinationRectangle.HasValue)
        spriteBatch.Draw(texture, destinationRectangle.Value, sourceRectangle, color ?? Color.White, rotation, origin ?? Vector2.Zero, effects, layerDepth);
      else
        spriteBatch.Draw(texture, position ?? Vector2.Zero, sourceRectangle, color ?? Color.White, rotation, origin ?? Vector2.Zero, scale ?? Vector2.One, effects, layerDepth);
    }
  }
}
