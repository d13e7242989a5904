/*
 * Wraps a Level that does the actual play: the constructors build it either from a save or fresh.
 * Each update and draw runs the level first and then the screen's child components. Winner is
 * passed straight through to the level's own property.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Soccer.GameManagement;

namespace Soccer.ScreenManagement
{
    public class GameplayScreen : GameScreen
    {
        public Level level;
        public string Winner { get { return level.Winner; } set { level.Winner = value; } }

        //with save
        public GameplayScreen(Game game, SpriteBatch spriteBatch, GameSave gs)
            : this(game, spriteBatch)
        {
            // The chained constructor has already built a fresh Level; this line replaces it with
            // one built from the save.
            level = new Level(game, spriteBatch,gs);
        }

        //without save
        public GameplayScreen(Game game, SpriteBatch spriteBatch)
            : base(game, spriteBatch)
        {
            level = new Level(game, spriteBatch);
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            // All content loading is handed to the level.
            level.LoadContent();
        }

        protected override void UnloadContent()
        {
        }

        public override void Update(GameTime gameTime)
        {
            // The level updates before the child components, so they see this frame's level state.
            level.Update(gameTime);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
           level.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
