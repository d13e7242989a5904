/*
 * Draws nine-slice panels and a full-screen tint from a given texture through two static methods
 * that keep no state between calls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer.ScreenManagement
{
    public class Panel
    {
        public Panel()
        {
        }

        public void LoadContent(ContentManager Content)
        {

        }

        public void Update(GameTime gameTime)
        {
        }

        /// <summary>
        /// pos is the top-center of the interior. The stripSize corner tiles come from the
        /// texture's corners, and the edges and fill stretch the adjacent tile. The right column
        /// starts at pos.X + ceil(innerWidth/2) so odd widths meet: for 101, the fill runs from
        /// pos.X-50 to pos.X+51 and the right edge starts at pos.X+51.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch, Texture2D bg, Vector2 pos, int stripSize, int innerWidth, int innerHeight, Color c)
        {
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2 - stripSize), (int)(pos.Y - stripSize), stripSize, stripSize), new Rectangle(0, 0, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y - stripSize), innerWidth, stripSize), new Rectangle(stripSize, 0, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X + Math.Ceiling(innerWidth / 2f)), (int)(pos.Y - stripSize), stripSize, stripSize), new Rectangle(bg.Width - stripSize, 0, stripSize, stripSize), c);

            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2 - stripSize), (int)(pos.Y), stripSize, innerHeight), new Rectangle(0, stripSize, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y), innerWidth, innerHeight), new Rectangle(stripSize, stripSize, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X + Math.Ceiling(innerWidth / 2f)), (int)(pos.Y), stripSize, innerHeight), new Rectangle(bg.Width - stripSize, stripSize, stripSize, stripSize), c);

            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2 - stripSize), (int)(pos.Y + innerHeight), stripSize, stripSize), new Rectangle(0, bg.Height - stripSize, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X - innerWidth / 2), (int)(pos.Y + innerHeight), innerWidth, stripSize), new Rectangle(stripSize, bg.Height - stripSize, stripSize, stripSize), c);
            spriteBatch.Draw(bg, new Rectangle((int)(pos.X + Math.Ceiling(innerWidth / 2f)), (int)(pos.Y + innerHeight), stripSize, stripSize), new Rectangle(bg.Width - stripSize, bg.Height - stripSize, stripSize, stripSize), c);
        }

        public static void DrawBackdrop(SpriteBatch spriteBatch, Texture2D bg)
        {
            // Stretches a single texel, at half the texture width and row 3, across the whole
            // virtual screen, tinted at half strength.
            spriteBatch.Draw(bg, new Rectangle(0, 0, Resolution.VirtualWidth, Resolution.VirtualHeight), new Rectangle(bg.Width / 2, 3, 1, 1), new Color(63, 124, 182) * .5f);
        }
    }
}
