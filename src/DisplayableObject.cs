using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Soccer
{
    /// <summary>
    /// Base class providing boilerplate functionality for onscreen drawable objects.
    /// </summary>
    public abstract class DisplayableObject
    {
        #region Public Properties

        public abstract Vector2 CenterPosition { get; }

        public abstract bool SafeToRemove { get; }

        #endregion

        #region Public Methods

        // Verifies the object is within a bounding box, incuding a bit of leeway so don't pop in at the edges.
        public virtual bool IsOnScreen
        {
            get
            {
                // A 100-unit margin in virtual resolution space counts objects just past the
                // screen edge as on screen.
                var outsideEdge = 100;
                return
                (CenterPosition.X > 0 - outsideEdge && CenterPosition.X < Resolution.VirtualWidth + outsideEdge) &&
                (CenterPosition.Y > 0 - outsideEdge && CenterPosition.Y < Resolution.VirtualHeight + outsideEdge);
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
        }

        /// <summary>
        /// Objects draw in list order, so later entries are drawn over earlier ones when the batch
        /// sorts deferred.
        /// </summary>
        public static void DrawObjects(SpriteBatch spriteBatch, List<DisplayableObject> objs)
        {
            foreach (var obj in objs)
                obj.Draw(spriteBatch);
        }

        public static void RemoveDestroyedObjects(List<DisplayableObject> objs)
        {
            // The index is stepped back after each removal so the element shifted into the freed
            // slot is still checked.
            for (int i = 0; i < objs.Count; ++i) 
            {
                if (objs[i].SafeToRemove)
                {
                    objs.RemoveAt(i);
                    i--;
                }
            }
        }
        #endregion
    }
}
