/*
 * Drives a running game through GameRunner. A match is started on a level, pads and keys are fed
 * in, time advances by seconds or frames, and state is read by passing a function of the Game2 to
 * Read. The tests cover movement and its screen limits, arm aim and turn direction, teleport, slow
 * motion, each level's loading, the mapping of pads to players, and the debug switch.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace Soccer.Tests
{
    /// <summary>
    /// A player of a match on a running Game2, steered by a virtual pad; the levels' content; the
    /// debug overlay.
    /// </summary>
    public class MatchTests
    {
        /// <summary>
        /// Returns the level's first player; tests pass this method straight to Read.
        /// </summary>
        static Player PlayerOne(Game2 game)
        {
            return GameRunner.Level(game).Players[0];
        }

        /// <summary>
        /// A match on level 0 with one pad, past the countdown.
        /// </summary>
        static GameRunner Match()
        {
            var game = new GameRunner(pads: 1);
            game.StartMatch(0);
            game.Seconds(3);
            return game;
        }

        [Fact]
        public void LeftStick_MovesThePlayerItsWay_NoFartherThanTheScreenEdge()
        {
            using (var game = Match())
            {
                Vector2 start = game.Read(PlayerOne).Position;
                // The second argument picks the stick, with false for the left one. A Y of 1
                // pushes up, and three seconds carry the player to the top edge, so Y ends between
                // 0 and 30 while X stays put to one decimal place.
                game.Stick(0, false, 0, 1);
                game.Seconds(3);
                game.Stick(0, false, 0, 0);
                Vector2 edge = game.Read(PlayerOne).Position;
                Assert.Equal(start.X, edge.X, 1);
                Assert.InRange(edge.Y, 0, 30);
            }
        }

        [Fact]
        public void RightStick_PointsTheArm_SpinDirectionTellsTheTurn()
        {
            using (var game = Match())
            {
                game.Stick(0, true, 0, 1);
                // Angles are in screen terms with Y growing downward: up (0, 1) gives -π/2, right
                // (1, 0) gives 0, and down (0, -1) later gives π/2.
                Assert.Equal(-MathHelper.PiOver2, game.Read(PlayerOne).ArmAngle, 2);
                game.Stick(0, true, 1, 0);
                Assert.Equal(0, game.Read(PlayerOne).ArmAngle, 2);
                Assert.Equal(-MathHelper.PiOver2, game.Read(PlayerOne).PrevArmAngle, 2);
                // Turning from -π/2 to 0 raises the angle and reads as true; the turns back to up
                // and then on to left read as false.
                Assert.True(game.Read(PlayerOne).SpinDirection);

                game.Stick(0, true, 0, 1);
                Assert.False(game.Read(PlayerOne).SpinDirection);
                game.Stick(0, true, -1, 0);
                Assert.False(game.Read(PlayerOne).SpinDirection);
                // From left to down turns anticlockwise, the short way across +-180 degrees.
                game.Stick(0, true, 0, -1);
                Assert.False(game.Read(PlayerOne).SpinDirection);
                Assert.Equal(MathHelper.PiOver2, game.Read(PlayerOne).ArmAngle, 2);

                // A stick let go leaves the arm where it points.
                game.Stick(0, true, 0, 0);
                Assert.Equal(MathHelper.PiOver2, game.Read(PlayerOne).ArmAngle, 2);
            }
        }

        [Fact]
        public void ButtonA_TeleportsAlongTheHeading_AndKeepsThePlayerInside()
        {
            using (var game = Match())
            {
                // One frame of left stick sets the heading, then the stick is released, so the
                // jump below follows the kept heading rather than live input.
                game.Stick(0, false, -1, 0);
                game.Frames(1);
                game.Stick(0, false, 0, 0);
                Vector2 before = game.Read(PlayerOne).Position;
                game.PadButton(0, 0);
                Vector2 after = game.Read(PlayerOne).Position;
                // Button 0 (A) moves the player 150 to the left along that heading.
                Assert.Equal(before.X - 150, after.X, 0);
                Assert.Equal(before.Y, after.Y, 1);

                // Eight more jumps would cover another 1200, yet X stays between 0 and 30, held at
                // the left edge.
                for (int i = 0; i < 8; i++)
                    game.PadButton(0, 0);
                Assert.InRange(game.Read(PlayerOne).Position.X, 0, 30);
            }
        }

        [Fact]
        public void ButtonY_SlowsTheLevelDown()
        {
            using (var game = Match())
            {
                // SlowMoFactor is static, so the lambda ignores its argument. It is 1 at normal
                // speed and has dropped below 1 within 0.2 s of button 3 (Y).
                Assert.Equal(1f, game.Read(g => Slowmo.SlowMoFactor));
                game.PadButton(0, 3);
                game.Seconds(0.2);
                Assert.True(game.Read(g => Slowmo.SlowMoFactor) < 1f);
            }
        }

        [Fact]
        public void EachLevel_LoadsItsContentAndDrawsFrames()
        {
            using (var game = new GameRunner(pads: 2))
            {
                for (int level = 0; level < 3; level++)
                {
                    game.StartMatch(level);
                    game.Seconds(1);
                    Assert.True(game.IsActive("gameplayScreen"));
                    Assert.Equal(level, game.Read(g => GameRunner.Level(g).LevelNumber));
                    Assert.Equal(2, game.Read(g => GameRunner.Level(g).Players.Count));
                    // Beside the field's rows, the sand columns reach as far out as the sand band.
                    if (level == 2)
                        Assert.NotEqual(new Color(63, 124, 182), game.Pixel(1220, 450));

                    // Tab then Return leave the match. After 0.6 s the start screen must be active
                    // again, so the next pass starts its match from there.
                    game.Press("Tab");
                    game.Press("Return");
                    game.Seconds(0.6);
                    Assert.True(game.IsActive("startScreen"));
                }
            }
        }

        [Fact]
        public void ThePadsOwnPlayerMoves_WithAnEarlierPadUnplugged()
        {
            using (var game = new GameRunner(pads: 3))
            {
                // With pad 1 unplugged, only pads 0 and 2 get players, and each keeps its pad's
                // index, so Players[1] is PlayerIndex.Three.
                game.Unplug(1);
                game.StartMatch(0);
                game.Seconds(3);
                Assert.Equal(new[] { PlayerIndex.One, PlayerIndex.Three }, game.Read(g => GameRunner.Level(g).Players.Select(p => p.PlayerIndex).ToArray()));

                float before = game.Read(g => GameRunner.Level(g).Players[1].Position.Y);
                // Pad 2 must steer Players[1], the second player in the list: half a second of up
                // stick lifts it by more than 50.
                game.Stick(2, false, 0, 1);
                game.Seconds(0.5);
                game.Stick(2, false, 0, 0);
                Assert.True(game.Read(g => GameRunner.Level(g).Players[1].Position.Y) < before - 50);
            }
        }

        [Fact]
        public void F1_TurnsTheDebugOverlayOnAndOff()
        {
            using (var game = Match())
            {
                // Level.Debug is a static flag; ten frames run with it on between the two presses.
                Assert.False(game.Read(g => Level.Debug));
                game.Press("F1");
                Assert.True(game.Read(g => Level.Debug));
                game.Frames(10);
                game.Press("F1");
                Assert.False(game.Read(g => Level.Debug));
            }
        }
    }
}
