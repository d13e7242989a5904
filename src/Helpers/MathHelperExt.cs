/*
 * Static Vector2 geometry helpers find the nearest corner of an AngledRectangle, rotate about a
 * center, and measure angles three ways: by atan2, in degrees between two points, and at a vertex
 * by the law of cosines. One shared Random instance is also exposed.
 */
using System;
using Microsoft.Xna.Framework;

namespace Soccer.Helpers
{
	public static class MathHelperExt
	{
		/// <summary>
		/// Corners are tested in the order upper-left, upper-right, lower-left, lower-right, and
		/// strict less-than keeps the earlier corner on a tie.
		/// </summary>
		public static Vector2 FindClosestPoint(this Vector2 p, AngledRectangle r) {
			//return the corner of the rectangle that is closest to p
			Vector2 closest = r.UpperLeft;
			float distance = Vector2.Distance(p, r.UpperLeft);
			
			if (Vector2.Distance(p, r.UpperRight) < distance) {
				closest = r.UpperRight;
				distance = Vector2.Distance(p, r.UpperRight);
			}
			if (Vector2.Distance(p, r.LowerLeft) < distance) {
				closest = r.LowerLeft;
				distance = Vector2.Distance(p, r.LowerLeft);
			}
			if (Vector2.Distance(p, r.LowerRight) < distance) {
				closest = r.LowerRight;
				distance = Vector2.Distance(p, r.LowerRight);
			}

			return closest;
		}

		public static Vector2 RotateVector(this Vector2 pos, Vector2 center, float angle) {
			// Rotates by the negated angle around center, so (1,0) turned about the origin with
			// angle π/2 becomes (0,-1).
			return new Vector2((float)((Math.Cos(-angle) * (pos.X - center.X)) - (Math.Sin(-angle) * (pos.Y - center.Y)) + center.X), (float)((Math.Sin(-angle) * (pos.X - center.X)) + (Math.Cos(-angle) * (pos.Y - center.Y)) + center.Y));
		}

		public static float CalculateVectorAngle(Vector2 velocity) {
			float angle = (float)(Math.Atan2(velocity.Y, velocity.X));

			if (MathHelper.ToDegrees(angle) < -180.0f)
				angle += MathHelper.ToRadians(360);
			else if (MathHelper.ToDegrees(angle) > 180.0f)
				angle -= MathHelper.ToRadians(360);

			return angle;
		}

		public static float CalculateVectorMagnitude(Vector2 vector) {
			return vector.Length();
		}
			
		/// <summary>
		/// Returns degrees from the +Y direction, signed by X. From (0,0), the point (1,1) gives
		/// 45, (1,-1) gives 135 and (-1,-1) gives -135. Equal Y values give ±90 through an infinite
		/// ratio, and coincident points give NaN.
		/// </summary>
		public static float CalculateVectorAngle(Vector2 centerPos1, Vector2 centerPos2) {
			Vector2 deltaPos; //dx dy
			deltaPos.X = Math.Abs(centerPos2.X - centerPos1.X); 
			deltaPos.Y = Math.Abs(centerPos2.Y - centerPos1.Y);

			//atan the delta positions and convert the result to degrees
			float angle = (float)Math.Atan(deltaPos.X / deltaPos.Y); //atan in radians
			angle = (float)((angle * 180) / Math.PI);

			angle = (centerPos2.Y - centerPos1.Y < 0) ? (180 - angle) : angle;
			angle = (centerPos2.X - centerPos1.X < 0) ? -angle : angle;

			return angle;
		}

		public static Random GetStaticRandom() {
			return	Rand;
		}

		/// <summary>
		/// GetStaticRandom returns this same instance, so every caller draws from one sequence.
		/// </summary>
		public static Random Rand = new Random();

		/// <summary>
		/// Gives the angle at c between p0 and p1 in radians. For example, p0 (1,0) and p1 (0,1)
		/// with c at the origin give acos(0) = π/2, and a point equal to c divides by zero.
		/// </summary>
		public static float CalculateVectorAngle(Vector2 p0, Vector2 p1, Vector2 c) {
			double p0c = Math.Sqrt(Math.Pow(c.X - p0.X, 2) + Math.Pow(c.Y - p0.Y, 2)); //p0->c (b)   
			double p1c = Math.Sqrt(Math.Pow(c.X - p1.X, 2) + Math.Pow(c.Y - p1.Y, 2)); //p1->c (a)   
			double p0p1 = Math.Sqrt(Math.Pow(p1.X - p0.X, 2) + Math.Pow(p1.Y - p0.Y, 2)); //p0->p1 (c)   

			return (float)(Math.Acos((p1c * p1c + p0c * p0c - p0p1 * p0p1) / (2 * p1c * p0c)));
		}
	}
}
