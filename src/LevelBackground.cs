/*
 * Builds and draws a level's pitch background in virtual-resolution coordinates: a grid of field
 * tiles centred on the screen, surrounding tiles out towards the screen edge, and white pitch
 * markings. The constructor creates every DrawProp at the screen centre from fixed content paths,
 * LoadContent hands one ContentManager to each of them, and Draw renders them each frame. The
 * tiles laid out depend on the level's LevelNumber: levels 0 and 1 get a grass or blue field
 * ringed with grass, level 2 a gravel field ringed with dirt and sand, and any other number gets
 * markings only. Tiles are placed by walking one quadrant of offsets and mirroring it around the
 * centre. Tile counts and marking sizes all come from grassOnField's dimensions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Soccer
{
    /// <summary>
    /// Keeps the level and every tile and marking prop used to paint its background. The per-frame
    /// work is in Draw, since Update has an empty body.
    /// </summary>
    public class LevelBackground
    {
        /// <summary>
        /// The level object
        /// </summary>
        Level _level;

        /// <summary>
        /// Whole-field surface tiles. Draw uses fieldBlue for level 1's field and fieldGravel,
        /// through sandPlain, for level 2's field.
        /// </summary>
        private DrawProp fieldBlue;
        private DrawProp fieldGrassMown;
        private DrawProp fieldGravel;
        private DrawProp fieldIce;
        private DrawProp fieldSand;

        /// <summary>
        /// Nine numbered variants of each surface. Index i holds the texture whose name ends in i +
        /// 1, so sand[7] is "graphics/tiles/sand8". Level 2 draws dirt[0], sand[0], sand[2] and
        /// sand[7].
        /// </summary>
        private List<DrawProp> grass;
        private List<DrawProp> sand;
        private List<DrawProp> dirt;

        /// <summary>
        /// grassOnField is level 0's field tile and also the size reference for the fill counts and
        /// for every marking position and length in DrawFieldGrass, whatever surface the level
        /// shows.
        /// </summary>
        private DrawProp grassOnField;
        /// <summary>
        /// grassOuter fills the area around the field on levels 0 and 1, spaced by its own width
        /// and height.
        /// </summary>
        private DrawProp grassOuter;
        /// <summary>
        /// DrawFieldGrass overwrites this field with sand[0] while drawing level 2. From then on it
        /// refers to that list entry instead of the prop made in the constructor.
        /// </summary>
        private DrawProp sandOuter;
        private DrawProp mud;
        private DrawProp mudGrass;
        /// <summary>
        /// DrawFieldGrass replaces this with fieldGravel while drawing level 2, and the replacement
        /// outlasts the call.
        /// </summary>
        private DrawProp sandPlain;
        private DrawProp mudSand;
        /// <summary>
        /// Marking props. horizontalLine and verticalLine are drawn with an explicit length and
        /// thickness. cornerLine is drawn four times with DrawRot. circleLine and pointLine are
        /// drawn with no position argument.
        /// </summary>
        private DrawProp horizontalLine;
        private DrawProp verticalLine;
        private DrawProp circleLine;
        private DrawProp pointLine;
        private DrawProp cornerLine;

        public LevelBackground(Level level)
        {
            // The lists are created empty here and filled with nine entries each by the loop
            // below.
            grass = new List<DrawProp>();
            sand = new List<DrawProp>();
            dirt = new List<DrawProp>();

            // Every prop is created at the centre of the virtual screen with a white tint. Tile
            // draws later pass their own positions.
            fieldBlue = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/fieldBlue", Color.White);
            fieldGrassMown = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/fieldGrassMown", Color.White);
            fieldGravel = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/fieldGravel", Color.White);
            fieldIce = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/fieldIce", Color.White);
            fieldSand = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/fieldSand", Color.White);

            // i runs from 1 to 9, adding nine props per list. LoadContent and DrawFieldGrass reach
            // them by index 0 to 8.
            for (int i = 1; i < 10; i++)
            {
                // The texture name ends in the counter, giving grass1 to grass9, and the same for
                // sand and dirt.
                grass.Add(new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/grass" + i, Color.White));
                sand.Add(new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/sand" + i, Color.White));
                dirt.Add(new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "graphics/tiles/dirt" + i, Color.White));
            }

            //loading level and Levelgraphics
            _level = level;

            // These are the surrounding-surface props. DrawFieldGrass reassigns sandPlain and
            // sandOuter and spaces tiles by each prop's own size.
            grassOnField = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/grassField", Color.White);
            grassOuter = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/grassGreen", Color.White);
            sandOuter = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/sandOuter", Color.White);
            mud = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/mud", Color.White);
            mudGrass = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/mudGrass", Color.White);
            sandPlain = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/sandPlain", Color.White);
            mudSand = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/mudSand", Color.White);

            circleLine = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/markingCircle", Color.White);
            horizontalLine = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/markingLineHorizontal", Color.White);
            // verticalLine loads the same horizontal marking texture as horizontalLine and differs
            // only by the extra argument 90.
            verticalLine = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/markingLineHorizontal", Color.White, 90);
            // pointLine is placed one unit left of the screen centre, unlike the other props.
            pointLine = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2 - 1, Resolution.VirtualHeight / 2), "props/markingPoint", Color.White);
            cornerLine = new DrawProp(_level, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2), "props/markingCorner", Color.White);

        }

        /// <summary>
        /// Passes the same ContentManager to every prop the constructor created. A prop added to
        /// the constructor needs a matching call here.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            fieldBlue.LoadContent(Content);
            fieldGrassMown.LoadContent(Content);
            fieldGravel.LoadContent(Content);
            fieldIce.LoadContent(Content);
            fieldSand.LoadContent(Content);

            // i runs from 1 to 9 and reads index i - 1, which matches the nine entries each list
            // received in the constructor. A shorter list would throw an out-of-range exception
            // here.
            for (int i = 1; i <= 9; i++)
            {
                grass[i - 1].LoadContent(Content);
                dirt[i - 1].LoadContent(Content);
                sand[i - 1].LoadContent(Content);
            }

            grassOnField.LoadContent(Content);
            grassOuter.LoadContent(Content);
            sandOuter.LoadContent(Content);
            mud.LoadContent(Content);
            mudGrass.LoadContent(Content);
            sandPlain.LoadContent(Content);
            mudSand.LoadContent(Content);

            circleLine.LoadContent(Content);
            horizontalLine.LoadContent(Content);
            verticalLine.LoadContent(Content);
            pointLine.LoadContent(Content);
            cornerLine.LoadContent(Content);
        }

        /// <summary>
        /// Empty. The background keeps no per-frame state to advance.
        /// </summary>
        public void Update(GameTime gameTime)
        {

        }

        /// <summary>
        /// The field tiles and lines are submitted first, and the centre circle and spot after
        /// them, so within the same batch the markings follow the tiles they sit on.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            //grass fields
            DrawFieldGrass(spriteBatch);

            circleLine.Draw(spriteBatch);
            pointLine.Draw(spriteBatch);
        }

        private void DrawFieldGrass(SpriteBatch spriteBatch)
        {
            // The grid counts tiles from the centre outward, including the centre tile. The base
            // is 8 across by 3 down. Level 1 raises the height to 5. Every level above 1 drops the
            // width to 7. Level 0 keeps 8 by 3.
            int widthCount = 8;
            int heightCount = 3;
            if (_level.LevelNumber == 1)
                heightCount = 5;
            //weirdly shaped first level gets bigger boards
            if (_level.LevelNumber > 1)
                widthCount = 7;

            // Tiles needed from the centre to one screen edge, rounded up so the edge is covered.
            // For a 1280-wide screen and 64-wide tiles: 640 / 64 = 10. The halving is integer
            // division done before dividing by the tile size. Both counts use grassOnField's size,
            // whatever surface the level uses.
            double fillWidth = Math.Ceiling(Resolution.VirtualWidth / 2 / grassOnField.Width);
            // Both fill values are doubles. The loops below compare an int counter against them
            // with <=, so the index equal to the value is the last column or row drawn.
            double fillHeight = Math.Ceiling(Resolution.VirtualHeight / 2 / grassOnField.Height);

            // Levels 0 and 1 share one layout. Only the field tile differs: grassOnField for level
            // 0 and fieldBlue for level 1.
            if (_level.LevelNumber == 0 || _level.LevelNumber == 1)
            {
                //for center block
                DrawProp field = _level.LevelNumber == 0 ? grassOnField : fieldBlue;
                // Walks one quadrant of tile offsets and mirrors each into the others. The grid
                // comes out 2 * widthCount - 1 tiles wide and 2 * heightCount - 1 high. That is 15
                // by 5 for level 0 and 15 by 9 for level 1.
                for (int x = 0; x < widthCount; x++)
                {
                    // Within each column, y covers the field rows from the centre out to
                    // heightCount - 1.
                    for (int y = 0; y < heightCount; y++)
                    {
                        // The centre tile has no mirror image, so it is drawn once.
                        if (x == 0 && y == 0)
                        {
                            field.Draw(spriteBatch,
                                new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                                SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            // On an axis one offset is zero, so only two copies are distinct. With
                            // x = 0 they land above and below the centre, with y = 0 left and
                            // right. Drawing four would paint each of these tiles twice.
                            field.Draw(spriteBatch,
                                new Vector2((Resolution.VirtualWidth / 2) + x * field.Width, (Resolution.VirtualHeight / 2) + y * field.Height),
                                SpriteEffects.None);
                            field.Draw(spriteBatch,
                                new Vector2((Resolution.VirtualWidth / 2) - x * field.Width, (Resolution.VirtualHeight / 2) - y * field.Height),
                                SpriteEffects.None);
                        }
                        else
                        {
                            // Off the axes, all four sign combinations are distinct. On 64-pixel
                            // tiles, (1, 1) becomes tiles 64 to the right and 64 down, 64 left and
                            // 64 up, and the two mixed diagonals below. Spacing uses the chosen
                            // field tile's size, while the fill counts use grassOnField's.
                            field.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * field.Width, (Resolution.VirtualHeight / 2) + y * field.Height),
                                                SpriteEffects.None);
                            field.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * field.Width, (Resolution.VirtualHeight / 2) - y * field.Height),
                                                SpriteEffects.None);

                            // The mixed-sign copies fill the lower-left and upper-right quadrants.
                            // Screen y grows downward, so a positive y offset is below the centre.
                            field.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * field.Width, (Resolution.VirtualHeight / 2) + y * field.Height),
                                                SpriteEffects.None);
                            field.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * field.Width, (Resolution.VirtualHeight / 2) - y * field.Height),
                                                SpriteEffects.None);
                        }
                    }
                }

                //for directly surrounding block
                for (int x = 0; x <= fillWidth; x++)
                {
                    // Fills rows from heightCount out to fillHeight, above and below the field,
                    // across every column up to fillWidth. y starts at heightCount, at least 3, so
                    // none of these tiles is on the centre row. With x = 0, one tile goes directly
                    // above the field's middle and one directly below. If heightCount exceeds
                    // fillHeight, no row is drawn.
                    for (int y = heightCount; y <= fillHeight; y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            // These positions use grassOuter's own width and height. The rows line
                            // up with the field grid only while both props share a tile size.
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);

                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }

                // Covers the columns left and right of the field, beside its rows, out to fillWidth
                // as the rows above do. When widthCount is above fillWidth, this loop draws nothing.
                for (int x = widthCount; x <= fillWidth; x++)
                {
                    // y stays below heightCount, matching the field's rows. x starts at
                    // widthCount, so with y = 0 the two copies sit left and right of the field on
                    // the centre row.
                    for (int y = 0; y < heightCount; y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }

                for (int x = 0; x <= fillWidth; x++)
                {
                    for (int y = heightCount; y <= fillHeight; y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);

                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }

                for (int x = widthCount; x <= fillWidth; x++)
                {
                    for (int y = 0; y < heightCount; y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * grassOuter.Width, (Resolution.VirtualHeight / 2) + y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                            grassOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * grassOuter.Width, (Resolution.VirtualHeight / 2) - y * grassOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }
            }

            // Level 2 lays a gravel field of 7 by 3 from the centre (13 by 5 tiles). Dirt goes
            // beyond it vertically, a sand strip along its top and bottom edges, and sand columns
            // to its sides.
            if (_level.LevelNumber == 2)
            {
                // Uses the same mirrored-quadrant scheme as the level 0 and 1 field.
                for (int x = 0; x < widthCount; x++)
                {
                    for (int y = 0; y < heightCount; y++)
                    {
                        // Points the sandPlain field at the fieldGravel prop on every pass, so the
                        // field is drawn with the gravel tile and spaced by its size. The field
                        // keeps that reference after this method returns.
                        sandPlain = fieldGravel;
                        if (x == 0 && y == 0)
                        {
                            sandPlain.Draw(spriteBatch,
                                new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                                SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            sandPlain.Draw(spriteBatch,
                                new Vector2((Resolution.VirtualWidth / 2) + x * sandPlain.Width, (Resolution.VirtualHeight / 2) + y * sandPlain.Height),
                                SpriteEffects.None);
                            sandPlain.Draw(spriteBatch,
                                                                                                new Vector2((Resolution.VirtualWidth / 2) - x * sandPlain.Width, (Resolution.VirtualHeight / 2) - y * sandPlain.Height),
                                                                                                SpriteEffects.None);
                        }
                        else
                        {
                            sandPlain.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * sandPlain.Width, (Resolution.VirtualHeight / 2) + y * sandPlain.Height),
                                                SpriteEffects.None);
                            sandPlain.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * sandPlain.Width, (Resolution.VirtualHeight / 2) - y * sandPlain.Height),
                                                SpriteEffects.None);

                            sandPlain.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * sandPlain.Width, (Resolution.VirtualHeight / 2) + y * sandPlain.Height),
                                                SpriteEffects.None);
                            sandPlain.Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * sandPlain.Width, (Resolution.VirtualHeight / 2) - y * sandPlain.Height),
                                                SpriteEffects.None);
                        }
                    }
                }

                //for directly surrounding block
                for (int x = 0; x <= fillWidth; x++)
                {
                    // Dirt rows start one row past the field, at heightCount + 1, which leaves the
                    // row at index heightCount to the sand strip drawn next. With heightCount 3
                    // and fillHeight 5, dirt fills rows 4 and 5 above and below.
                    for (int y = heightCount + 1; y <= fillHeight; y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            // Spacing here follows dirt[0]'s width and height.
                            dirt[0].Draw(spriteBatch,
                                new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                                SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            dirt[0].Draw(spriteBatch,
                                new Vector2((Resolution.VirtualWidth / 2) + x * dirt[0].Width, (Resolution.VirtualHeight / 2) + y * dirt[0].Height),
                                SpriteEffects.None);
                            dirt[0].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * dirt[0].Width, (Resolution.VirtualHeight / 2) - y * dirt[0].Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            dirt[0].Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * dirt[0].Width, (Resolution.VirtualHeight / 2) + y * dirt[0].Height),
                                                SpriteEffects.None);
                            dirt[0].Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * dirt[0].Width, (Resolution.VirtualHeight / 2) - y * dirt[0].Height),
                                                SpriteEffects.None);

                            dirt[0].Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) - x * dirt[0].Width, (Resolution.VirtualHeight / 2) + y * dirt[0].Height),
                                                SpriteEffects.None);
                            dirt[0].Draw(spriteBatch,
                                                new Vector2((Resolution.VirtualWidth / 2) + x * dirt[0].Width, (Resolution.VirtualHeight / 2) - y * dirt[0].Height),
                                                SpriteEffects.None);
                        }
                    }
                }

                //block limiting the goals at the side
                for (int x = 0; x <= fillWidth; x++)
                {
                    // The sand strip runs from row heightCount to fillHeight - 2. It is drawn
                    // after the dirt, so it covers dirt where the ranges overlap. With heightCount
                    // 3 and fillHeight 5 only row 3 is drawn. With fillHeight 8, rows 3 to 6 are
                    // drawn, over the dirt in rows 4 to 6. If fillHeight - 2 is below heightCount,
                    // nothing is drawn.
                    for (int y = heightCount; y <= (fillHeight - 2); y++)
                    {
                        if (x == 0 && y == 0)
                        {
                            mudSand.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            // Tiles below the centre use sand[7] and tiles above use sand[2], each
                            // spaced by its own prop's size. In this case only the x = 0 column
                            // applies, giving one tile below the middle and one above.
                            sand[7].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sand[7].Width, (Resolution.VirtualHeight / 2) + y * sand[7].Height),
                                                                                   SpriteEffects.None);
                            sand[2].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sand[2].Width, (Resolution.VirtualHeight / 2) - y * sand[2].Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            // Off the axis, both copies below the centre use sand[7] and both
                            // above use sand[2], keeping one texture per side of the field.
                            sand[7].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sand[7].Width, (Resolution.VirtualHeight / 2) + y * sand[7].Height),
                                                                                   SpriteEffects.None);
                            sand[2].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sand[2].Width, (Resolution.VirtualHeight / 2) - y * sand[2].Height),
                                                                                   SpriteEffects.None);

                            sand[7].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sand[7].Width, (Resolution.VirtualHeight / 2) + y * sand[7].Height),
                                                                                   SpriteEffects.None);
                            sand[2].Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sand[2].Width, (Resolution.VirtualHeight / 2) - y * sand[2].Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }
                // Side columns run from widthCount to fillWidth on the field's own rows. They are
                // painted with sand[0] through sandOuter.
                for (int x = widthCount; x <= fillWidth; x++)
                {
                    for (int y = 0; y < heightCount; y++)
                    {
                        // Reassigns sandOuter to sand[0] on every pass. As with sandPlain above,
                        // the field keeps this reference afterwards, and spacing follows sand[0]'s
                        // size.
                        sandOuter = sand[0];
                        if (x == 0 && y == 0)
                        {
                            sandOuter.Draw(spriteBatch,
                               new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                               SpriteEffects.None);
                        }
                        else if (x == 0 || y == 0)
                        {
                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sandOuter.Width, (Resolution.VirtualHeight / 2) + y * sandOuter.Height),
                                                                                   SpriteEffects.None);
                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sandOuter.Width, (Resolution.VirtualHeight / 2) - y * sandOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                        else
                        {
                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sandOuter.Width, (Resolution.VirtualHeight / 2) + y * sandOuter.Height),
                                                                                   SpriteEffects.None);
                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sandOuter.Width, (Resolution.VirtualHeight / 2) - y * sandOuter.Height),
                                                                                   SpriteEffects.None);

                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) - x * sandOuter.Width, (Resolution.VirtualHeight / 2) + y * sandOuter.Height),
                                                                                   SpriteEffects.None);
                            sandOuter.Draw(spriteBatch,
                                                                                   new Vector2((Resolution.VirtualWidth / 2) + x * sandOuter.Width, (Resolution.VirtualHeight / 2) - y * sandOuter.Height),
                                                                                   SpriteEffects.None);
                        }
                    }
                }
            }

            //Draw marking lines
            horizontalLine.Draw(spriteBatch, new Vector2(Resolution.VirtualWidth / 2, (Resolution.VirtualHeight / 2) - ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f)),
                //-1 because the lines start at the middle of the first filed
                widthCount * 2 * grassOnField.Width - grassOnField.Width,
            horizontalLine.Height);
            // The two touchlines sit (heightCount - 1) tile heights plus half a tile from the
            // centre, one above and one below. For heightCount 3 and 64-high tiles, that is 2 * 64
            // + 32 = 160. Their length is 2 * widthCount - 1 tile widths, 15 * 64 = 960 at
            // widthCount 8, and their thickness is the line texture's height. The markings are
            // drawn for every level number, including those that lay no tiles.
            horizontalLine.Draw(spriteBatch, new Vector2(Resolution.VirtualWidth / 2, (Resolution.VirtualHeight / 2) + ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f)),
                //-1 because the lines start at the middle of the first filed
                widthCount * 2 * grassOnField.Width - grassOnField.Width,
            horizontalLine.Height);
            // The halfway line is placed at the centre. Its length is 2 * heightCount - 1 measured
            // in grassOnField widths, 5 * 64 = 320 at heightCount 3, and horizontalLine's height
            // sets its thickness.
            verticalLine.Draw(spriteBatch, new Vector2(Resolution.VirtualWidth / 2, Resolution.VirtualHeight / 2),
                //-1 because the lines start at the middle of the first filed
                heightCount * 2 * grassOnField.Width - grassOnField.Width,
            horizontalLine.Height);

            // Places each corner so its half width sits inside the field's left or right edge. On
            // a 1280-wide screen with 64-wide tiles and widthCount 8, leftCornerX = 640 - (448 +
            // 32 - c/2) = 160 + c/2 for a corner width c. Math.Max and Math.Min keep X at least
            // half a corner width from each screen side, and they take over once the field would
            // reach past it.
            float leftCornerX = Math.Max(cornerLine.Width / 2f, Resolution.VirtualWidth / 2 - ((widthCount - 1) * (grassOnField.Width) + grassOnField.Width / 2f - cornerLine.Width / 2f));
            float rightCornerX = Math.Min(Resolution.VirtualWidth - cornerLine.Width / 2f, (Resolution.VirtualWidth / 2) + ((widthCount - 1) * (grassOnField.Width) + grassOnField.Width / 2f - cornerLine.Width / 2f));
            // The corner Y values use the same half-size inset as X, with no screen clamp. DrawRot
            // receives 90 at top-left, 180 at top-right, 270 at bottom-right and 0 at bottom-left.
            cornerLine.DrawRot(spriteBatch, new Vector2(leftCornerX, (Resolution.VirtualHeight / 2) - ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f - cornerLine.Height / 2f)), 90);
            cornerLine.DrawRot(spriteBatch, new Vector2(rightCornerX, (Resolution.VirtualHeight / 2) - ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f - cornerLine.Height / 2f)), 180);
            cornerLine.DrawRot(spriteBatch, new Vector2(rightCornerX, (Resolution.VirtualHeight / 2) + ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f - cornerLine.Height / 2f)), 270);
            cornerLine.DrawRot(spriteBatch, new Vector2(leftCornerX, (Resolution.VirtualHeight / 2) + ((heightCount - 1) * (grassOnField.Height) + grassOnField.Height / 2f - cornerLine.Height / 2f)), 0);

            // The goal-line X follows the corner rule with the line thickness
            // (horizontalLine.Height) in place of the corner width. The lines sit just inside the
            // field's side edges and stay at least half a thickness from the screen sides.
            float left = Math.Max(horizontalLine.Height / 2f, Resolution.VirtualWidth / 2 - ((widthCount - 1) * (grassOnField.Width) + grassOnField.Width / 2f - horizontalLine.Height / 2f));
            float right = Math.Min(Resolution.VirtualWidth - horizontalLine.Height / 2f, (Resolution.VirtualWidth / 2) + ((widthCount - 1) * (grassOnField.Width) + grassOnField.Width / 2f - horizontalLine.Height / 2f));
            // Both goal lines reuse the halfway line's length and thickness and are centred
            // vertically on the screen, so they match its span for every heightCount.
            verticalLine.Draw(spriteBatch, new Vector2(left, Resolution.VirtualHeight / 2),
                //-1 because the lines start at the middle of the first filed
                heightCount * 2 * grassOnField.Width - grassOnField.Width,
            horizontalLine.Height);
            verticalLine.Draw(spriteBatch, new Vector2(right, Resolution.VirtualHeight / 2),
                //-1 because the lines start at the middle of the first filed
                heightCount * 2 * grassOnField.Width - grassOnField.Width,
            horizontalLine.Height);
        }
    }
}
