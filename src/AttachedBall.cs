/*
 * Simulates a ball tied to a player's hand. A heavy hand node and a light ball node are joined by
 * one Rope2D. Update runs the spring and moves only the ball node, and it never moves the hand
 * node, which is placed from outside through SetArmPos. When the ball touches the level's game
 * ball, Update pushes the two apart, exchanges their velocities, registers a player hit and adds
 * spin. LoadContent must run before Update or Draw, because it creates the texture that sizes the
 * bounding circle and the trail particle engine.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Soccer.Helpers;
using SpringLab2;
using Microsoft.Xna.Framework.Input.Touch;

namespace Soccer
{
    public class AttachedBall
    {
        Texture2D _textureDefault;
        Player _player;
        Level _level;

        /// <summary>
        /// Index order matters: nodes[0] is the hand and nodes[1] is the ball, and the two
        /// properties below depend on the constructor adding them in that order.
        /// </summary>
        List<Rope2D> springs;
        List<Ball2D> nodes;
        public Ball2D BallNode { get { return nodes[1]; } }
        public Ball2D HandNode { get { return nodes[0]; } }

        public float Rotation { get; set; } = 0;

        public AttachedBall(Level level, Player player)
        {
            _level = level;
            _player = player;
            springs = new List<Rope2D>();
            nodes = new List<Ball2D>();

            // The hand node gets ten times the ball's mass. The ball node starts 10 units right of
            // the screen centre rather than at the player.
            var handNode = new Ball2D(player.Position, mass: 10, velocityFactor: .1f);
            var ballNode = new Ball2D(new Vector2(Resolution.VirtualWidth/2 + 10, Resolution.VirtualHeight/2), mass: 1, velocityFactor: 1);

            nodes.Add(handNode);
            nodes.Add(ballNode);

            int k = 10; // spring strength
            int d = 6; // spring length

            var spring = new Rope2D(handNode, ballNode, k, -d);

            springs.Add(spring);
        }

        public void LoadContent(ContentManager Content)
        {
            var ballTextureStr = "basketball1Small";
            if(_level.LevelNumber == 2)
            {
                ballTextureStr = "tennis1Medium";
            }
            _textureDefault = Content.Load<Texture2D>("all-assets/graphics/balls/" + ballTextureStr);
            // Must come after the texture load, because the radius is half the texture width.
            UpdateBoundingCircle();

            TrailParticles = new ParticleEngine(
                emitterPosition : new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                genOnlyWhenActive : false,
                lifetime: 1f,
                maxParticles : 1,
                minRotation : 1f,
                maxRotation: 0f,
                spread : 0f,
                emissionRate : 0.6f,
                speed : 30f,
                speedOscillitd : 0f,
                colour : Color.White * 0.5f,
                rotationsPerSecond : 180,
                rotationsPerSecondOscillated : 0f,
                elasticDampening: true,
                linearDampening: true,
                lifetimeBinding: true,
                scaleLifetime: null,
                sizeLifetime: null,
                colorLifetime: true,
                scaleDecayRate: 0.01f);
                TrailParticles.Textures.Add(Content.Load<Texture2D>("all-assets/particles/rectangle"));
        }

        /// <summary>
        /// Rebuilds the circle at the ball node's current centre. Integer division gives a
        /// 33-pixel-wide texture a radius of 16.
        /// </summary>
        public void UpdateBoundingCircle()
        {
            BallNode.BoundingCircle = new Circle(BallNode.CenterPosition, _textureDefault.Width / 2);
        }

        public void SetArmPos(Vector2 centerHandPosition)
        {
            HandNode.CenterPosition = centerHandPosition;
        }

        public void SetBallPos(Vector2 centerPosition)
        {
            BallNode.CenterPosition = centerPosition;
        }

        public void Update(GameTime gameTime)
        {
            TrailParticles.Update(gameTime);

            UpdateBoundingCircle();

            // The springs run before the ball node updates, so the ball moves after the rope has
            // acted on it this frame.
            foreach (var spring in springs)
                spring.Update();

            BallNode.Update(gameTime);
            Console.WriteLine(BallNode.VelocityMagnitude);


            //Find game ball
            var gameBall = _level.Ball.BallNode;
            //get temporary display ball
            var displayBall = BallNode;

            TrailParticles.EmitterPosition = displayBall.CenterPosition;
            // A slow ball leaves no trail. Above speed 5, each frame requests particles at the
            // ball's centre.
            if (displayBall.VelocityMagnitude > 5)
            {
                TrailParticles.GenerateParticles(displayBall.CenterPosition, -displayBall.VelocityAngle + 90);
            }

            if (displayBall.BoundingCircle.Intersect(gameBall.BoundingCircle))
            {
                // If the ball moved farther in one step than the game ball's radius, it is pulled
                // back by one frame's displacement. That displacement is the velocity scaled by
                // slow motion and by elapsed seconds times 60, which is one velocity unit per
                // frame at 60 fps.
                if(displayBall.VelocityMagnitude > gameBall.BoundingCircle.Radius)
                {
                    //step outside
                    displayBall.CenterPosition -= displayBall.Velocity * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60; //needs * 60 inside
                }
                

                // Only a contact faster than 10 counts as a player hit, and Ball.Hit then
                // rate-limits it per player index.
                if (displayBall.VelocityMagnitude > 10)
                {
                    _level.Ball.Hit((int)_player.PlayerIndex, displayBall.CenterPosition);
                }

                // The order is: separate, exchange velocities, then separate again if the response
                // left them overlapping. AddSpin then records the game ball's new speed as the
                // reference that its spin scales against.
                displayBall.UncollideWith(gameBall);
                gameBall.HandleElasticCollisionWith(displayBall);
                if (displayBall.BoundingCircle.Intersect(gameBall.BoundingCircle))
                {
                    displayBall.UncollideWith(gameBall);
                }

                _level.Ball.AddSpin(gameBall.VelocityMagnitude);

            }
        }

        Vector2 NewVel(Ball2D playerBall, Ball2D gameBall)
        {
            var vx = ((playerBall.Velocity.X) * (playerBall.Mass - gameBall.Mass) + (2 * gameBall.Mass) * gameBall.Velocity.X) / (playerBall.Mass + gameBall.Mass);
            var vy = ((playerBall.Velocity.Y) * (playerBall.Mass - gameBall.Mass) + (2 * gameBall.Mass) * gameBall.Velocity.Y) / (playerBall.Mass + gameBall.Mass);
            return new Vector2(vx, vy);
        }

        ParticleEngine TrailParticles { get; set; }

        public void Draw(SpriteBatch spriteBatch)
        {
            TrailParticles.Draw(spriteBatch);

            // Thickness is Rest times 20, clamped to 3..5. For example, a Rest of 0.2 gives 4, and
            // 0.25 or more gives 5.
            var thickness = (int)MathHelper.Clamp((springs[0].Rest * 20), 3f, 5f);
            var ropecolor = new Color(181, 116, 42);
            if(_level.LevelNumber == 2)
            {
                ropecolor = Color.White;
            }

            foreach (var spring in springs)
                Level.Brush.DrawLine(spriteBatch, spring.Node1.CenterPosition,
                    spring.Node2.CenterPosition, ropecolor,
                    thickness, 0);

            // The top-left corner is offset by half the texture size, so the ball node's centre
            // lands in the middle of the sprite.
            spriteBatch.Draw(_textureDefault, BallNode.CenterPosition -
                                                           new Vector2(_textureDefault.Width / 2f,_textureDefault.Height / 2f), Color.White);
        }
    }
}
