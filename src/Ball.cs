/*
 * Simulates and draws the level's game ball, a single Ball2D node. The ball bounces off the screen
 * edges, exchanges velocity elastically with circular props, and reflects off the edges or corners
 * of rotated rectangular props. Each frame, Update applies spin, ticks cooldown timers and
 * particles, refreshes the bounding circle, integrates, bounces off walls, detects goals and
 * resolves prop contacts. Player hits arrive through Hit, with a separate cooldown per player
 * index. Wall and prop impacts go through Hit2, which uses one shared cooldown. LoadContent must
 * run before Update or Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Soccer.Helpers;
using SpringLab2;

namespace Soccer
{
    public class Ball
    {
        #region Private Vars

        /// <summary>
        /// _hitSound plays for player hits, and _hitSound2 plays for wall and prop impacts.
        /// </summary>
        SoundEffect _hitSound;
        SoundEffect _hitSound2;

        Texture2D _textureDefault;
        Level _level;
        string textureStr;
        /// <summary>
        /// Holds one cooldown per player index, each built with 0.5, so a player's repeated
        /// contacts sound only once until that cooldown runs down. The timer field is a separate
        /// cooldown shared by all wall and prop impacts.
        /// </summary>
        private Dictionary<int, Timer> timers;
        private Timer timer;
        #endregion

        #region Properties

        public Ball2D BallNode { get; set; }

        ParticleEngine InGoalParticles { get; set; }
        ParticleEngine HitParticles { get; set; }

        public float Rotation { get; set; } = 0;

        #endregion
        /// <summary>
        /// The level's players must already exist, because the per-player timers are created only
        /// here. A player added later has no timer, so Hit ignores that player's contacts.
        /// </summary>
        public Ball(Level level, string str = "soccer1Medium")
        {
            textureStr = str;
            _level = level;

            var displayBallPos = new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2);
            var mass = 5;

            // Starts at rest in the screen centre with mass 5. That is half the attached hand
            // node's 10 and five times the attached ball node's 1.
            BallNode = new Ball2D(displayBallPos, mass, 0.05f);
            BallNode.Velocity = new Vector2(0f, 0f);

            timers = new Dictionary<int, Timer>();
            timer = new Timer(.5f);
            foreach (var player in _level.Players)
            {
                timers.Add((int)player.PlayerIndex, new Timer(.5f));
            }
            
        }

        public void LoadContent(ContentManager Content)
        {
            _textureDefault = Content.Load<Texture2D>("all-assets/graphics/balls/" + textureStr);
            _hitSound = Content.Load<SoundEffect>("all-assets/sound/ballhit");
            _hitSound2 = Content.Load<SoundEffect>("all-assets/sound/ballhit2");
            // Ball textures wider than 50 get 10 goal stars instead of 3. The stars' spawn arc and
            // size follow the texture's height and width.
            int numParticles = 3;
            if(_textureDefault.Width > 50)
            {
                numParticles = 10;
            }
            InGoalParticles = new ParticleEngine(
            emitterPosition: new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
            genOnlyWhenActive: false,
            lifetime: 1f,
            maxParticles: numParticles,
            minRotation: 3f,
            maxRotation: 1f,
            spread: 0f,
            emissionRate: 0.3f,
            speed: 10f,
            speedOscillitd: 30f,
            colour: Color.White * 1f,
            rotationsPerSecond: null,
            rotationsPerSecondOscillated: null,
            elasticDampening: true,
            linearDampening: true,
            lifetimeBinding: true,
            scaleLifetime: null,
            sizeLifetime: null,
            colorLifetime: true,
            scaleDecayRate: 0.01f,
            spawnArcWidth: _textureDefault.Height,
            sizeFactor: _textureDefault.Width);
            InGoalParticles.Textures.Add(Content.Load<Texture2D>("all-assets/particles/star"));

            HitParticles = new ParticleEngine(
                emitterPosition: new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                genOnlyWhenActive: false,
                lifetime: 2f,
                maxParticles: 15,
                minRotation: 5f,
                maxRotation: 0f,
                spread: 0f,
                emissionRate: 0.4f,
                speed: 15f,
                speedOscillitd: 30f,
                colour: Color.White,
                elasticDampening: true,
                linearDampening: true,
                lifetimeBinding: true,
                scaleLifetime: null,
                sizeLifetime: null,
                colorLifetime: true,
                scaleDecayRate: 0.01f);
            HitParticles.Textures.Add(Content.Load<Texture2D>("all-assets/particles/rectangle"));

            // Needs the texture just loaded, because the radius is half its width.
            UpdateBoundingCircle();
        }
        public void Hit(int playerIndex, Vector2 pos)
        {
            // Does nothing for an unknown player index or while that player's cooldown is still
            // running. Otherwise it plays the sound, bursts particles at the contact point and
            // restarts the cooldown.
            if(timers.ContainsKey(playerIndex) && timers[playerIndex].IsZero)
            {
                _hitSound.Play();
                HitParticles.GenerateParticles(pos);
                timers[playerIndex].Reset();
            }  
        }

        public void Hit2()
        {
            // Follows the same pattern with the single shared timer, so two walls hit within one
            // cooldown make one sound.
            if(timer.IsZero)
            {
                _hitSound2.Play();
                timer.Reset();
            } 
        }

        bool _isColliding = false;
        /// <summary>
        /// spinFactor is the per-frame spin set at the last hit, and _oldVelocityMagnitude is the
        /// ball's speed at that moment. Their starting values of 0 and 1 mean there is no spin
        /// until AddSpin is first called.
        /// </summary>
        float spinFactor = 0;
        float currSpinFactor = 0;
        float _oldVelocityMagnitude = 1;

        public void AddSpin(float oldVelocityMagnitude)
        {
            _oldVelocityMagnitude = oldVelocityMagnitude;
            // Gives a random spin in [-0.3, 0.3): NextDouble returns [0, 1), subtracting 0.5 gives
            // [-0.5, 0.5), and multiplying by 0.6 gives the final range.
            spinFactor = ((float)MathHelperExt.Rand.NextDouble() - 0.5f) * 0.6f;
        }

        public void UpdateBoundingCircle()
        {
            BallNode.BoundingCircle = new Circle(BallNode.CenterPosition, _textureDefault.Width / 2);
        }

        /// <summary>
        /// Velocity signs are forced rather than flipped. A ball that stays past an edge for
        /// several frames therefore keeps heading inward instead of reversing every frame. Position
        /// is not corrected here, and X and Y are checked separately, so a corner bounces both
        /// axes.
        /// </summary>
        public void CheckBoundaries()
        {
            // X
            if (BallNode.CenterPosition.X - BallNode.BoundingCircle.Radius < 0)
            {
                if(BallNode.VelocityMagnitude > 5)
                {
                    Hit2();
                }
                BallNode.Velocity = new Vector2(Math.Abs(BallNode.Velocity.X), BallNode.Velocity.Y);
            }
            else if (BallNode.CenterPosition.X + BallNode.BoundingCircle.Radius > Resolution.VirtualWidth)
            {
                if (BallNode.VelocityMagnitude > 5)
                {
                    Hit2();
                }
                BallNode.Velocity = new Vector2(-Math.Abs(BallNode.Velocity.X), BallNode.Velocity.Y);
            }

            // Y
            if (BallNode.CenterPosition.Y - BallNode.BoundingCircle.Radius < 0)
            {
                if (BallNode.VelocityMagnitude > 5)
                {
                    Hit2();
                }
                BallNode.Velocity = new Vector2(BallNode.Velocity.X, Math.Abs(BallNode.Velocity.Y));
            }
            else if (BallNode.CenterPosition.Y + BallNode.BoundingCircle.Radius > Resolution.VirtualHeight)
            {
                if (BallNode.VelocityMagnitude > 5)
                {
                    Hit2();
                }
                BallNode.Velocity = new Vector2(BallNode.Velocity.X, -Math.Abs(BallNode.Velocity.Y));
            }
        }

        public void Update(GameTime gameTime)
        {
            // Spin scales with current speed relative to the speed when spin was added. For
            // example, a spinFactor of 0.2 added at speed 20 gives 0.1 once the ball slows to 10.
            // Rotation is then scaled by slow motion and by elapsed seconds times 60, so at 60 fps
            // it changes by that amount each frame.
            currSpinFactor = spinFactor * BallNode.VelocityMagnitude / _oldVelocityMagnitude; // decays
            Rotation -= currSpinFactor * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60;

            foreach(var timer in timers.Values)
            {
                timer.Update(gameTime);
            }
            timer.Update(gameTime);
            
            HitParticles.Update(gameTime);
            InGoalParticles.Update(gameTime);

            UpdateBoundingCircle();
            // The goal stars follow the ball, so they appear around it while it sits in a goal.
            InGoalParticles.EmitterPosition = BallNode.CenterPosition;

            BallNode.Update(gameTime);

            
            
            

            CheckBoundaries();

            // The overlap test gates the depth checks. Stars switch on only when the horizontal
            // depth into either goal box exceeds the ball's radius, and they switch off in every
            // other case.
            if (BallNode.BoundingCircle.Intersect2(_level.LeftGoal.BoundingBoxA) || BallNode.BoundingCircle.Intersect2(_level.RightGoal.BoundingBoxA))
            {

                var diffA = BallNode.BoundingCircle.GetIntersectionDepth(_level.LeftGoal.BoundingBoxA);
                var diffB = BallNode.BoundingCircle.GetIntersectionDepth(_level.RightGoal.BoundingBoxA);
                if (Math.Abs(diffB.X) > BallNode.BoundingCircle.Radius || Math.Abs(diffA.X) > BallNode.BoundingCircle.Radius)
                {
                    InGoalParticles.Activate();
                }
                else
                {
                    InGoalParticles.Deactivate();
                }
            }
            else
            {
                InGoalParticles.Deactivate();
            }


            foreach (var cProp in _level.CircleProps)
            {
                Ball2D propBall = cProp.BallNode;
                Ball2D displayBall = BallNode;

                if (displayBall.BoundingCircle.Intersect(propBall.BoundingCircle))
                {
                    // Uses the same response as the attached ball. If a step exceeds the prop's
                    // radius, the ball backs off one frame's displacement. It then separates,
                    // exchanges velocity, separates again if still overlapping, and lets the prop
                    // spin according to its new speed.
                    if (displayBall.VelocityMagnitude > propBall.BoundingCircle.Radius)
                    {
                        //step outside
                        displayBall.CenterPosition -= displayBall.Velocity * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60; //needs * 60 inside
                    }

                    displayBall.UncollideWith(propBall);
                    propBall.HandleElasticCollisionWith(displayBall);

                    if (displayBall.BoundingCircle.Intersect(propBall.BoundingCircle))
                    {
                        displayBall.UncollideWith(propBall);
                    }
                    cProp.AddSpin(propBall.VelocityMagnitude);
                }
            }
            foreach (var rProp in _level.RectangleProps)
            {
                Ball2D displayBall = BallNode;
                var aRProp = rProp.BoundingBoxA;
                var collision = displayBall.BoundingCircle.Intersect(aRProp);
                // Intersect classifies the contact with the possibly rotated box. Any value other
                // than these three cases leaves the ball untouched.
                switch (collision)
                {
                    case RectangleCollision.Corner:
                        {
                            if(displayBall.VelocityMagnitude > 5)
                                Hit2();
                            // A corner hit reflects the velocity about the line from the nearest
                            // box point to the centre, using v - 2(v·d)/|d|² d. For example, with
                            // d = (3,0) and v = (-2,1), dot is -6, mag is 9 and dotmag is 1.33,
                            // which gives (2,1): the X part is reversed.
                            var closest = displayBall.CenterPosition.FindClosestPoint(aRProp);
                            var dX = displayBall.CenterPosition.X - closest.X;
                            var dY = displayBall.CenterPosition.Y - closest.Y;

                            var dot = (displayBall.Velocity.X * dX + displayBall.Velocity.Y * dY);
                            var mag = (dX * dX + dY * dY);

                            var dotmag = -2 * dot / mag;

                            displayBall.Velocity = new Vector2(displayBall.Velocity.X + dotmag * dX, displayBall.Velocity.Y + dotmag * dY);
                            break;
                        }
                    case RectangleCollision.XAxis:
                        {
                            if (displayBall.VelocityMagnitude > 5)
                                Hit2();
                            var Xo = aRProp.Center.X;
                            var Yo = aRProp.Center.Y;

                            // Rotates the centre by minus the box angle about the box centre,
                            // placing it in the box's unrotated frame. Comparing the result with
                            // Xo then tells which vertical side was struck.
                            var unrotated = new Vector2();
                            unrotated.X = (float)(Math.Cos(-aRProp.Angle) * (displayBall.CenterPosition.X - Xo) - Math.Sin(-aRProp.Angle) * (displayBall.CenterPosition.Y - Yo) + Xo);
                            unrotated.Y = (float)(Math.Sin(-aRProp.Angle) * (displayBall.CenterPosition.X - Xo) + Math.Cos(-aRProp.Angle) * (displayBall.CenterPosition.Y - Yo) + Yo);

                            if (unrotated.X > Xo)
                            {
                                //bounce off right edge
                                var ur = aRProp.UpperRight;
                                var lr = aRProp.LowerRight;

                                var dX = ur.X - lr.X;
                                var dY = ur.Y - lr.Y;
                                // (-dY, dX) is the edge direction turned 90 degrees, which is the
                                // side's normal. Once normalised, it reflects the velocity as v -
                                // 2(v·n)n. The normal's sign does not matter, because flipping n
                                // leaves that result unchanged.
                                Vector2 axisNorm = new Vector2(-dY, dX);
                                axisNorm /= axisNorm.Length();
                                displayBall.Velocity = -2f * Vector2.Dot(displayBall.Velocity, axisNorm) * axisNorm + displayBall.Velocity;
                            }
                            else
                            {
                                var ul = aRProp.UpperLeft;
                                var ll = aRProp.LowerLeft;

                                var dX = ll.X - ul.X;
                                var dY = ll.Y - ul.Y;
                                Vector2 axisNorm = new Vector2(-dY, dX);
                                axisNorm /= axisNorm.Length();
                                displayBall.Velocity = -2f * Vector2.Dot(displayBall.Velocity, axisNorm) * axisNorm + displayBall.Velocity;
                            }

                            // Push-out works in the box's frame. The centre is rotated about the
                            // box centre and the depth is measured there. The centre then moves
                            // along whichever axis has the smaller absolute depth, so a depth of
                            // (-4, 1) moves it 1 in Y. Finally it is rotated back by the opposite
                            // angle.
                            var rotCenter = displayBall.BoundingCircle.Center.RotateVector(aRProp.Center, aRProp.Angle);
                            var penetration = new Circle(rotCenter, displayBall.BoundingCircle.Radius).GetIntersectionDepth(aRProp);

                            if (penetration != Vector2.Zero)
                            {
                                var absX = Math.Abs(penetration.X);
                                var absY = Math.Abs(penetration.Y);

                                if (absY < absX)
                                {
                                    rotCenter = new Vector2(rotCenter.X, rotCenter.Y + penetration.Y);
                                }
                                else
                                {
                                    rotCenter = new Vector2(rotCenter.X + penetration.X, rotCenter.Y);
                                }
                                displayBall.CenterPosition = rotCenter.RotateVector(aRProp.Center, -aRProp.Angle);
                            }
                            break;
                        }
                    case RectangleCollision.YAxis:
                        {
                            if (displayBall.VelocityMagnitude > 5)
                                Hit2();
                            var Xo = aRProp.Center.X;
                            var Yo = aRProp.Center.Y;

                            var unrotated = new Vector2();
                            unrotated.X = (float)(Math.Cos(-aRProp.Angle) * (displayBall.CenterPosition.X - Xo) - Math.Sin(-aRProp.Angle) * (displayBall.CenterPosition.Y - Yo) + Xo);
                            unrotated.Y = (float)(Math.Sin(-aRProp.Angle) * (displayBall.CenterPosition.X - Xo) + Math.Cos(-aRProp.Angle) * (displayBall.CenterPosition.Y - Yo) + Yo);

                            // Follows the same steps as the XAxis case, except the side is chosen
                            // by Y and the normal comes from the horizontal edges.
                            if (unrotated.Y > Yo)
                            {
                                var ur = aRProp.UpperRight;
                                var lr = aRProp.UpperLeft;

                                var dX = ur.X - lr.X;
                                var dY = ur.Y - lr.Y;
                                Vector2 axisNorm = new Vector2(-dY, dX);
                                axisNorm /= axisNorm.Length();
                                displayBall.Velocity = -2f * Vector2.Dot(displayBall.Velocity, axisNorm) * axisNorm + displayBall.Velocity;
                            }
                            else
                            {
                                var ul = aRProp.LowerRight;
                                var ll = aRProp.LowerLeft;

                                var dX = ul.X - ll.X;
                                var dY = ul.Y - ll.Y;
                                Vector2 axisNorm = new Vector2(-dY, dX);
                                axisNorm /= axisNorm.Length();
                                displayBall.Velocity = -2f * Vector2.Dot(displayBall.Velocity, axisNorm) * axisNorm + displayBall.Velocity;
                            }

                            var rotCenter = displayBall.BoundingCircle.Center.RotateVector(aRProp.Center, aRProp.Angle);
                            var penetration = new Circle(rotCenter, displayBall.BoundingCircle.Radius).GetIntersectionDepth(aRProp);

                            if (penetration != Vector2.Zero)
                            {
                                var absX = Math.Abs(penetration.X);
                                var absY = Math.Abs(penetration.Y);

                                if (absY < absX)
                                {
                                    rotCenter = new Vector2(rotCenter.X, rotCenter.Y + penetration.Y);
                                }
                                else
                                {
                                    rotCenter = new Vector2(rotCenter.X + penetration.X, rotCenter.Y);
                                }
                                displayBall.CenterPosition = rotCenter.RotateVector(aRProp.Center, -aRProp.Angle);
                            }
                            break;
                        }
                }
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Particles are drawn before the sprite so that the ball covers them.
            HitParticles.Draw(spriteBatch);

            InGoalParticles.Draw(spriteBatch);

            // Setting the origin at half the texture size centres the sprite on CenterPosition and
            // makes it spin about its middle.
            spriteBatch.Draw(_textureDefault, BallNode.CenterPosition,
                            null,
                            null, new Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2),
                            Rotation,
                            null,
                            Color.White,
                            SpriteEffects.None,
                            0);
                            
            // In debug mode, the collision circle is also outlined in red.
            if (Level.Debug)
            {
                Level.Brush.DrawCircle(spriteBatch, BallNode.BoundingCircle, 20, Color.Red);
            }
        }
    }
}
