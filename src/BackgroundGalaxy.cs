/*
 * Scrolls three tiled texture layers at different rates to produce a parallax background. Update
 * moves each layer's offset by a constant drift plus a share of Player.Velocity, scaled by
 * Slowmo.SlowMoFactor, elapsed time and the global factor, then wraps offsets back by one tile.
 * Draw paints a grid of tiles from those offsets. LoadContent must run before Draw, because the
 * textures start null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Soccer
{
    public class BackgroundGalaxy
    {
        Texture2D layer0Texture;
        Texture2D layer1Texture;
        Texture2D layer2Texture;
        Texture2D layer3Texture;

        Vector2 backgroundPos0;
        Vector2 backgroundPos1;
        Vector2 backgroundPos2;
        Vector2 backgroundPos3;
        Vector2 backgroundPos4;

        float speed1;
        float speed2;
        float speed3;

        float _globalSpeedFactor;

        string _layer0;
        bool _includeSlowmo;

        /// <summary>
        /// globalSpeedFactor scales only vertical movement; passing false for includeSlowmo pins
        /// the slow-motion factor to 1 and also stops horizontal movement.
        /// </summary>
        public BackgroundGalaxy(float globalSpeedFactor = 1f, string layer0 = "layer0", bool includeSlowmo = true)
        {
            _layer0 = layer0;
            _includeSlowmo = includeSlowmo;
            

            _globalSpeedFactor = globalSpeedFactor;

            layer0Texture = null;
            layer1Texture = null;
            layer2Texture = null;
            layer3Texture = null;

            backgroundPos0 = new Vector2(0, -255);
            backgroundPos1 = new Vector2(0, 0);
            backgroundPos2 = new Vector2(0, 255);
            backgroundPos3 = new Vector2(0, 255 * 2);

            // Negative speeds drift layers upward by decreasing Y, and Y is wrapped only at -255.
            speed3 = -3.5f;
            speed2 = -6;
            speed1 = -4.5f;
        }

        public void LoadContent(ContentManager Content)
        {
            layer0Texture = Content.Load<Texture2D>("all-assets/game/" + _layer0);
            layer1Texture = Content.Load<Texture2D>("all-assets/game/" + "layer1");
            layer2Texture = Content.Load<Texture2D>("all-assets/game/" + "layer2");
            layer3Texture = Content.Load<Texture2D>("all-assets/game/" + "layer3");
        }

        public void Update(GameTime gameTime)
        {
            float slowMoFactor = 1.0f;
            if (_includeSlowmo)
                slowMoFactor = (Slowmo.SlowMoFactor);

            backgroundPos0.Y += 0 ;
            // Multiplying by elapsed seconds times 60 expresses speeds per 60 Hz frame, so
            // movement does not depend on frame rate. Example: at 1/60 s, with slow-mo 1, global
            // factor 1 and Player.Velocity.Y of 10, layer 1 moves -4.5 - 0.1 * 10 = -5.5. The
            // layer with the larger player share reacts more, which creates the sense of depth.
            backgroundPos1.Y += (speed1 * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60) - 0.1f * Player.Velocity.Y * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60)) * _globalSpeedFactor;
            backgroundPos2.Y += (speed2 * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60) - 0.15f * Player.Velocity.Y * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60)) * _globalSpeedFactor;
            backgroundPos3.Y += (speed3 * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60) - 0.08f * Player.Velocity.Y * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60)) * _globalSpeedFactor;

            float xVel = 0f;
            if (_includeSlowmo)
                xVel = Player.Velocity.X;
            backgroundPos1.X -= 0.1f * xVel * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);
            backgroundPos2.X -= 0.15f * xVel * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);
            backgroundPos3.X -= 0.08f * xVel * slowMoFactor * (float)(gameTime.ElapsedGameTime.TotalSeconds * 60);

            // 255 equals the tile spacing in Draw, so resetting to 0 shifts the grid by exactly
            // one tile, and the pattern stays continuous if the textures tile at that size.
            if (backgroundPos1.X <= -255 || backgroundPos1.X >= 255)
                backgroundPos1.X = 0;

            if (backgroundPos2.X <= -255 || backgroundPos2.X >= 255)
                backgroundPos2.X = 0;

            if (backgroundPos3.X <= -255 || backgroundPos3.X >= 255)
                backgroundPos3.X = 0;

            if (backgroundPos1.Y <= -255)
                backgroundPos1.Y = 0;

            if (backgroundPos2.Y <= -255)
                backgroundPos2.Y = 0;

            if (backgroundPos3.Y <= -255)
                backgroundPos3.Y = 0;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Columns -1 to 5 and rows 0 to 4 give 7 by 5 tiles per layer; the extra left column
            // fills the gap when an X offset is positive.
            for (int x = -1; x < 6; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    spriteBatch.Draw(layer1Texture, new Vector2(backgroundPos1.X + 255 * x, backgroundPos1.Y + 255 * y), Color.White);
                    spriteBatch.Draw(layer2Texture, new Vector2(backgroundPos2.X + 255 * x, backgroundPos2.Y + 255 * y), Color.White);
                    spriteBatch.Draw(layer3Texture, new Vector2(backgroundPos3.X + 255 * x, backgroundPos3.Y + 255 * y), Color.White);
                }
            }
        }
    }
}
