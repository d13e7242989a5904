/*
 * Checks Circle against the rotated Prop and against other circles, and how Ball2D, Particle and
 * Rope2D move over one 60 fps Frame. Rectangle cases are given in the prop's own frame, where it
 * spans -50..50 by -20..20, so each expected kind follows from how far the point lies past those
 * half-sizes.
 */
using Microsoft.Xna.Framework;
using Soccer.Helpers;
using SpringLab2;
using Xunit;

namespace Soccer.Tests
{
    /// <summary>
    /// The match ball's collision shape against rotated props, the string a player swings, and how
    /// balls and particles move.
    /// </summary>
    public class CollisionTests
    {
        // 100x40, centred on (200, 200), turned 30 degrees clockwise on screen.
        static readonly AngledRectangle Prop = new AngledRectangle(150, 180, 100, 40, MathHelper.ToRadians(30));

        /// <summary>
        /// A circle of radius 10 at a point given in the prop's own frame.
        /// </summary>
        static Circle At(float x, float y)
        {
            return new Circle((Prop.Center + new Vector2(x, y)).RotateVector(Prop.Center, -Prop.Angle), 10);
        }

        [Fact]
        public void CircleAgainstARotatedRectangle_TellsWhereItMeetsIt()
        {
            // (55, 5) is 5 past the half-width of 50; its nearest point (50, 5) is 5 away, under
            // the radius 10, so XAxis.
            Assert.Equal(RectangleCollision.XAxis, At(55, 5).Intersect(Prop));
            Assert.Equal(RectangleCollision.XAxis, At(-55, -5).Intersect(Prop));
            Assert.Equal(RectangleCollision.YAxis, At(20, -25).Intersect(Prop));
            Assert.Equal(RectangleCollision.YAxis, At(-20, 25).Intersect(Prop));
            // (55, 25) is 5 out on both axes; the corner (50, 20) is about 7.07 away, under the
            // radius, so Corner.
            Assert.Equal(RectangleCollision.Corner, At(55, 25).Intersect(Prop));
            // Beyond the corner by more than the radius, though inside its bounding square.
            Assert.Equal(RectangleCollision.NoCollision, At(58, 28).Intersect(Prop));
            // (0, 35) is 15 beyond the long edge, more than the radius.
            Assert.Equal(RectangleCollision.NoCollision, At(0, 35).Intersect(Prop));
            // A centre inside counts against the nearest edge.
            Assert.Equal(RectangleCollision.XAxis, At(45, 0).Intersect(Prop));
            // (0, 15) is inside, 35 short of the sides but only 5 short of the long edge; the less
            // negative gap picks YAxis.
            Assert.Equal(RectangleCollision.YAxis, At(0, 15).Intersect(Prop));
        }

        [Fact]
        public void Intersect2_IsTrueWhileTheyOverlapAtAll()
        {
            Assert.True(At(0, 0).Intersect2(Prop));
            Assert.True(At(55, 25).Intersect2(Prop));
            // Unturned, this point would lie inside the rectangle.
            Assert.False(new Circle(new Vector2(245, 170), 10).Intersect2(Prop));
        }

        [Fact]
        public void Circles_OverlapOnlyCloserThanTheirRadii()
        {
            var circle = new Circle(new Vector2(0, 0), 10);
            Assert.True(circle.Intersect(new Circle(new Vector2(12, 9), 6)));
            // At exactly 16, the sum of the radii, the circles only touch, which the strict
            // comparison counts as apart.
            Assert.False(circle.Intersect(new Circle(new Vector2(16, 0), 6)));
            Assert.False(circle.Intersect(new Circle(new Vector2(30, 0), 6)));
        }

        static readonly GameTime Frame = new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromSeconds(1 / 60.0));

        [Fact]
        public void Friction_StopsASlowBall_WithoutTurningItBack()
        {
            new Slowmo();
            var ball = new Ball2D(Vector2.Zero, 1) { Velocity = new Vector2(0.05f, 0.05f) };
            ball.UpdateVelocity(Frame);
            Assert.Equal(Vector2.Zero, ball.Velocity);
        }

        [Fact]
        public void AParticle_PointsAlongItsPath()
        {
            // Velocity (1, 1) lies 45 degrees from the x axis, so the texture angle is expected at
            // pi/4, to three decimals.
            var particle = new Particle(null, Vector2.Zero, new Vector2(1, 1), 0, 1, 10, Color.White, false, false, false);
            particle.Update(Frame);
            Assert.Equal(MathHelper.PiOver4, GameRunner.Field<float>(particle, "_textureAngle"), 3);
        }

        static Ball2D[] Swing(Vector2 ball)
        {
            new Slowmo();
            return new[] { new Ball2D(new Vector2(100, 100), 10, .1f), new Ball2D(ball, 1, 1) };
        }

        [Fact]
        public void Rope_PullsAStretchedBallBack_TheHeavierHandLess()
        {
            Ball2D[] nodes = Swing(new Vector2(200, 100));
            // A rest of -6 gives a 6 pixel string; the ball is 100 away, so the stretch is 94 and
            // the pull is 10 * 94 / 60, about 15.7.
            var rope = new Rope2D(nodes[0], nodes[1], 10, -6);

            rope.Update();
            Assert.True(nodes[1].Acceleration.X < 0);
            // One pull shared out by mass makes the second node's acceleration ten times the
            // first's, which holds when the first node's Mass is ten times the second's.
            Assert.Equal(nodes[1].Acceleration.Length(), nodes[0].Acceleration.Length() * 10, 3);

            nodes[1].Update(Frame);
            rope.Update();
            nodes[1].Update(Frame);
            Assert.InRange(nodes[1].CenterPosition.X, 100, 170);
        }

        [Fact]
        public void Rope_WithinItsLength_DoesNotPull()
        {
            // (104, 104) is about 5.66 from the first node, inside the 6 pixel length, so Update
            // returns before adding any pull.
            Ball2D[] nodes = Swing(new Vector2(104, 104));
            new Rope2D(nodes[0], nodes[1], 10, -6).Update();
            Assert.Equal(Vector2.Zero, nodes[0].Acceleration);
            Assert.Equal(Vector2.Zero, nodes[1].Acceleration);
        }
    }
}
