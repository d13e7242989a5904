using Soccer.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soccer
{
    /// <summary>
    /// Draws text as a row of per-character textures from one font folder. LoadContent must run
    /// before any width, height or draw call.
    /// </summary>
    public class Letters2
    {
        Vector2 _pos;


        /// <summary>
        /// Key should be string of one character
        /// </summary>
        Dictionary<char, Texture2D> _fontTextures;
        Randomizer _rand;


        /// <summary>
        /// Key would be the combination of two promblemetic letters, which the value would be the kerning ratio
        /// </summary>
        Dictionary<string, float> _kerningDict;
        string _fontName;


        Color _color;
        bool _kerning;
        float _scale;
        bool _centered;
        float _letterSpacing;


        /// <summary>
        /// Every character here needs a texture file of the same name in the font folder. Any other
        /// character that reaches a lookup throws KeyNotFoundException.
        /// </summary>
        private string _defaultCharacterSet = "0123456789_+-()[]@ABCDEFGHIJKLMNOPQRSTUVWXYZ!%^.,'&";
        float _globalScale = 1f;

        /// <summary>
        /// Draws text built from individual letter textures of a font
        /// </summary>
        /// <param name="fontName">Name of the font ressource folder</param>
        /// <param name="color">Default text color</param>
        /// <param name="letterSpacing">Extra spacing between letters, relative to the letter width</param>
        /// <param name="scale">Text scale</param>
        /// <param name="kerning">Adjust spacing with defined kerning char bindings. Should be used with kerning font style.</param>
        /// <param name="centered">Center text horizontally, based to the position parameter given upon draw.</param>
        /// <param name="defaultChars">Set default character set, must be valid file names within the given font ressource folder</param>
        public Letters2(string fontName, Color color, float letterSpacing = 0, float scale = 1, bool kerning = false, bool centered = true, string defaultChars = null)
        {
            // Null keeps the built-in set; no character may repeat, since LoadContent adds each
            // one to a dictionary.
            _defaultCharacterSet = defaultChars ?? _defaultCharacterSet;

            _fontName = fontName;
            _color = color;
            _kerning = kerning;
            // _globalScale multiplies every instance's scale.
            _scale = scale * _globalScale;
            _centered = centered;
            _letterSpacing = letterSpacing;
            _fontTextures = new Dictionary<char, Texture2D>();
            _rand = new Randomizer(false);

            _kerningDict = new Dictionary<string, float>();

            //A
            _kerningDict.Add("VA", 0.82f);
            // The factor multiplies the advance of the pair's first letter: below 1 pulls the next
            // letter closer, and "IN" at 1.1 spreads it. Keys must be uppercase because text is
            // uppercased before lookup.
            _kerningDict.Add("PA", 0.9f);


            _kerningDict.Add("CO", 0.92f);
            _kerningDict.Add("OV", 0.91f);
            _kerningDict.Add("VE", 0.9f);
            _kerningDict.Add("CT", 0.9f);
            _kerningDict.Add("ST", 0.8f);

            _kerningDict.Add("IN", 1.1f);
        }

        public void LoadContent(ContentManager Content)
        {
            foreach (char character in _defaultCharacterSet)
            {
                Texture2D tempTexture = Content.Load<Texture2D>("all-assets/fonts/" + _fontName + "/" + character);
                _fontTextures.Add(character, tempTexture);
            }
        }

        /// <summary>
        /// Returns scaled height
        /// </summary>
        public int GetHeight()
        {
            // Uses whichever texture First() returns as the reference, as do space widths and
            // letter spacing.
            return (int)(_fontTextures.First().Value.Height * _scale);
        }

        /// <summary>
        /// Returns scaled width
        /// </summary>
        public int GetWidth(string str, float newScale = 1f)
        {
            float s = _scale * newScale;
            float tempX = 0;
            // Same remapping as Draw, so measured glyphs match drawn ones.
            string tempStr = str.ToUpper().Replace('?', '^').Replace('/', '&').Replace(':', '[').Replace("*", "").Replace("|", "");
            char prev = ' ';
            foreach (char c in tempStr)
            {
                if (c.Equals(' '))
                {
                    tempX += _fontTextures.First().Value.Width * s + _fontTextures.First().Value.Width / 2f * s * _letterSpacing;
                }
                else
                    tempX += _fontTextures[c].Width * s + _fontTextures.First().Value.Width / 2f * s * _letterSpacing;
                // A kerned pair narrows its first letter's advance, as in Draw.
                if (_kerning && _kerningDict.ContainsKey(String.Format("{0}{1}", prev, c)))
                    tempX -= _fontTextures[prev].Width * (1 - _kerningDict[String.Format("{0}{1}", prev, c)]) * s;
                prev = c;
            }
            return (int)tempX;
        }

        /// <summary>
        /// Returns scaled width
        /// </summary>
        public int GetWidth(int length)
        {
            // Estimate that treats every character as wide as 'A', so 'A' must be in the character
            // set.
            return (int)(this._fontTextures['A'].Width * _scale * length + _fontTextures.First().Value.Width / 2f * _scale * _letterSpacing * length);
        }

        public void Update(GameTime gameTime)
        {
            _rand.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 pos, string str, bool tipsy = false, bool wiggle = false, Color? colorIn = null, float newScale = 1f)
        {
            Color color = (colorIn == null) ? _color : (Color)colorIn;

            //to make sure it will not print broken letters
            str = str.ToUpper().Replace('?', '^').Replace('/', '&').Replace(':', '[').Replace("*", "").Replace("|","");


            // Wiggle adds up to ±0.03 to the scale.
            float s = (wiggle) ? _scale * newScale + _rand.GetOscillation(3f, 0.03f) : _scale * newScale;

            float tempX = 0;
            if (_centered)
            {
                // First pass sums the advances to find the total width; for one glyph 40 px wide
                // at scale 1 with spacing 0, the text starts 20 px left of pos.X.
                for (int i = 0; i < str.Length; i++)
                {
                    if (!str[i].Equals(' '))
                    {
                        // The bounds check comes before str[i + 1], and short-circuiting keeps the
                        // last character from indexing past the end.
                        if (!_kerning || str.Length == 1 || i >= str.Length - 1 || !_kerningDict.ContainsKey(String.Format("{0}{1}", str[i], str[i + 1])))
                            tempX += _fontTextures[str[i]].Width * s + _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                        else
                        {
                            tempX += _fontTextures[str[i]].Width * _kerningDict[String.Format("{0}{1}", str[i], str[i + 1])] * s;
                            tempX += _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                        }
                    }
                    else
                        tempX += _fontTextures.First().Value.Width * s + _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                }
            }

            // When not centred, tempX stays 0 and pos is the left edge.
            _pos = new Vector2(pos.X - tempX / 2f, pos.Y);

            Vector2 pos2 = _pos;
            int wiggleDir = 0;
            // With tipsy, the tilt alternates -0.1 and +0.1 rad per glyph; otherwise it stays 0.
            if (tipsy)
                wiggleDir = -1;
            for (int i = 0; i < str.Length; i++)
            {
                
                if (str[i].Equals(' '))
                {
                    pos2.X += _fontTextures.First().Value.Width * s + _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                }
                else
                {
                    // The origin is the glyph centre, so x is shifted by half the scaled width to
                    // keep pos2.X as the left edge; pos.Y becomes the vertical centre.
                    spriteBatch.Draw(_fontTextures[str[i]], new Vector2(pos2.X + (_fontTextures[str[i]].Width / 2) * s, pos2.Y), null, null, new Vector2(_fontTextures[str[i]].Width / 2, _fontTextures[str[i]].Height / 2), 0.1f * wiggleDir, new Vector2(s, s), color);
                    wiggleDir *= -1;
                    if (!_kerning || str.Length == 1 || i >= str.Length - 1 || !_kerningDict.ContainsKey(String.Format("{0}{1}", str[i], str[i + 1])))
                        pos2.X += _fontTextures[str[i]].Width * s + _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                    else
                    {
                        pos2.X += _fontTextures[str[i]].Width * _kerningDict[String.Format("{0}{1}", str[i], str[i + 1])] * s;
                        pos2.X += _fontTextures.First().Value.Width * 0.5f * s * _letterSpacing;
                    }
                }
            }
        }

    }
}
