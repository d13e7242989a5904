/*
 * Draws words from per-letter textures of one colour set, optionally centred on a point, tilted
 * letter by letter, or pulsing in size. LoadContent loads A–Z from the colour folder, and Draw
 * uppercases the text, so it can render only those letters and spaces. Update advances the
 * Randomizer phase that drives the pulse.
 */
using Soccer.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soccer
{
 public class Letters
 {
     Vector2 _pos;
     string _str;
     float _scale;
     float _scaleOrig;

     float _letterSpacing;

     /// <summary>
     /// srting piped in should be composed of individual character only
     /// </summary>
     Dictionary<char, Texture2D> _letterTextures;
     string _color;

     Randomizer _rand;
     private string _defaultCharacterSet = "0123456789 _+- ()[]#@ABCDEFGHIJKLMNOPQRSTUVWXYZ!%?.,;'";


     public Letters(string color = "blue")
     {



         _color = color;
         _rand = new Randomizer(false);

         _letterTextures = new Dictionary<char, Texture2D>();
     }

     public void LoadContent(ContentManager Content)
     {
         string _tempCharSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";

         foreach (char character in _tempCharSet)
         {
             Texture2D tempTexture = Content.Load<Texture2D>("all-assets/letters/" + _color + "/letter" + character);
             _letterTextures.Add(character, tempTexture);
         }
     }

     /// <summary>
     /// Uses the scale from the latest Draw call, so it returns 0 until Draw has run.
     /// </summary>
     public int GetHeight()
     {
         return (int)(_letterTextures.First().Value.Height * _scaleOrig);
     }

     public void Update(GameTime gameTime)
     {
         _rand.Update(gameTime);
     }

     public void Draw(SpriteBatch spriteBatch, Vector2 pos, string str, float scale, float letterSpacing, bool tipsy = false, bool centered = true, bool wiggle = false, float wiggleSpeed = 1f, float wiggleSize = 0.14f)
     {
         _str = str;
         _scaleOrig = scale;
         _scale = scale;
         if (wiggle) _scale = scale + _rand.GetOscillation(wiggleSpeed, wiggleSize);
         _letterSpacing = letterSpacing;
         float tempX = 0;

         // The whole run is measured first: a space counts as half a letter width and an A as 0.8
         // of its width. With 40-pixel letters, scale 1 and spacing 1.2, "AB" measures 38.4 + 48 =
         // 86.4, so drawing starts 43.2 left of pos.X.
         if (centered)
         {
             foreach (char letter in _str.ToUpper())
             {
                 if (letter.Equals(' '))
                     tempX += _letterTextures.First().Value.Width * (0.5f) * _scale * _letterSpacing;
                 else if (letter.Equals('A'))
                     tempX += _letterTextures[letter].Width * _scale * _letterSpacing * 0.8f;
                 else
                     tempX += _letterTextures[letter].Width * _scale * _letterSpacing;

             }
         }

         _pos = new Vector2(pos.X - tempX / 2, pos.Y);

         Vector2 pos2 = _pos;
         // Tipsy text alternates -0.1 and +0.1 radian tilts starting from the first letter, and
         // spaces don't flip the sign. Otherwise the tilt stays 0.
         int wiggleDir = 0;
         if (tipsy)
             wiggleDir = -1;

         foreach (char letter in _str.ToUpper())
         {
             if (letter.Equals(' '))
             {
                 pos2.X += _letterTextures.First().Value.Width * (0.5f) * _scale * _letterSpacing;
             }
             else
             {
                 // An A moves back 0.1 of its width before drawing and advances 0.9 after, a net
                 // 0.8 that matches the measurement above.
                 if (letter.Equals('A'))
                     pos2.X -= _letterTextures[letter].Width * _scale * _letterSpacing * 0.1f;

                 // Adding half the scaled width to a centred origin puts the letter's left edge at
                 // pos2.X, and pos.Y becomes the letter's vertical centre.
                 spriteBatch.Draw(_letterTextures[letter], new Vector2(pos2.X + (_letterTextures[letter].Width / 2) * _scale, pos2.Y), null, null, new Vector2(_letterTextures[letter].Width / 2, _letterTextures[letter].Height / 2), 0.1f * wiggleDir, new Vector2(_scale, _scale), Color.White);
                 wiggleDir *= -1;
                 if (letter.Equals('A'))
                     pos2.X += _letterTextures[letter].Width * _scale * _letterSpacing * 0.9f;
                 else
                     pos2.X += _letterTextures[letter].Width * _scale * _letterSpacing;
             }

         }


     }

 }
}
