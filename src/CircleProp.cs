/*
 * Runs one round prop that moves, spins and bounces off the other props in its Level. The
 * constructor builds a Ball2D body at the given position with a mass of 20. LoadContent must run
 * before Update or Draw, because the bounding circle's size comes from the loaded texture's width.
 * Each Update moves the body, turns the sprite by a spin scaled to the current speed, then
 * resolves overlaps with every other prop in the level's list. All per-frame movement is
 * multiplied by the shared Slowmo.SlowMoFactor.
 */
using Soccer.Helpers;

namespace Soccer
{
    /// <summary>
    /// A round game object that spins and bounces off the other circle props in the level
    /// </summary>
    public class CircleProp
    {
        private Microsoft.Xna.Framework.Graphics.Texture2D _textureDefault;
        /// <summary>
        /// Supplies the CircleProps list scanned for collisions; the prop itself is skipped by a
        /// reference check.
        /// </summary>
        Level _level;

        private bool _isColliding = false;
        /// <summary>
        /// Set by AddSpin and used as the divisor in Update; starting at 1 keeps that division
        /// defined, and spinFactor 0 means no rotation before the first spin.
        /// </summary>
        private float _oldVelocityMagnitude = 1;
        
        private float spinFactor = 0;

        private float currSpinFactor = 0;

        public SpringLab2.Ball2D BallNode { get; set; }

        public float Rotation { get; set; } = 0;

        private string textureStr;

        public CircleProp(Level level, Microsoft.Xna.Framework.Vector2 pos, string str = "bowling1Small")
        {
            textureStr = str;
            _level = level;
            int ballMass = 20;
            BallNode = new SpringLab2.Ball2D(pos, ballMass, 0.1f);
            BallNode.Velocity = new Microsoft.Xna.Framework.Vector2(0, 0);
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {

            _textureDefault = Content.Load<Microsoft.Xna.Framework.Graphics.Texture2D>("all-assets/graphics/balls/" + textureStr);
            UpdateBoundingCircle();
        }

        public void UpdateBoundingCircle()
        {
            // For a 64-pixel-wide texture the radius is 64 / 2 - 2 = 30, slightly smaller than the
            // drawn sprite.
            BallNode.BoundingCircle = new Circle(BallNode.CenterPosition, (_textureDefault.Width / 2) - 2);
        }

        public void AddSpin(float oldVelocityMagnitude)
        {
            _oldVelocityMagnitude = oldVelocityMagnitude;
            // NextDouble gives [0, 1), so spinFactor falls in [-0.3, 0.3) and may turn either way.
            spinFactor = ((float)MathHelperExt.Rand.NextDouble() - 0.5f) * 0.6f;
        }

        /// <summary>
        /// Moves and spins the circle, and handles its collisions with the other circles
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            UpdateBoundingCircle();
            BallNode.Update(gameTime);

            // The spin fades with speed: spinFactor 0.2, speed 10 at AddSpin and speed 5 now gives
            // 0.2 * 5 / 10 = 0.1.
            currSpinFactor = spinFactor * BallNode.VelocityMagnitude / _oldVelocityMagnitude;

            // Seconds times 60 turns the rate into per-frame units at 60 frames per second, so the
            // turn speed does not depend on the frame rate.
            Rotation -= currSpinFactor * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;

            foreach (CircleProp otherCircleProp in _level.CircleProps)
            {
                if (otherCircleProp == this) { continue; }

                SpringLab2.Ball2D otherBall = otherCircleProp.BallNode;
                SpringLab2.Ball2D thisBall = BallNode;
                if (thisBall.BoundingCircle.Intersect(otherBall.BoundingCircle))
                {
                    // If the body moves farther in one frame than the other ball's radius, it is
                    // stepped back by one frame of movement so the separation starts from a
                    // shallower overlap.
                    if (thisBall.VelocityMagnitude > otherBall.BoundingCircle.Radius)
                    {
                        thisBall.CenterPosition -= thisBall.Velocity * Slowmo.SlowMoFactor * (float)gameTime.ElapsedGameTime.TotalSeconds * 60f;
                    }
                    thisBall.UncollideWith(otherBall);
                    // Separation comes first so the elastic response runs on bodies that no longer
                    // overlap.
                    otherBall.HandleElasticCollisionWith(thisBall);

                    //Test to make sure they aren't colliding again
                    //If they are colliding, uncollide
                    if (thisBall.BoundingCircle.Intersect(otherBall.BoundingCircle))
                    {
                        thisBall.UncollideWith(otherBall);
                    }
                }
            } //End foreach otherCollider
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(
                _textureDefault,
                BallNode.CenterPosition,
                null,
                null,
                new Microsoft.Xna.Framework.Vector2(_textureDefault.Width / 2, _textureDefault.Height / 2),
                Rotation,
                null,
                Microsoft.Xna.Framework.Color.White);
            if (Level.Debug)
            {
                Level.Brush.DrawCircle(spriteBatch, BallNode.BoundingCircle, 20, 
                    Microsoft.Xna.Framework.Color.Red);
            }
        }
    }

}
