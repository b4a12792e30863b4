/*
 * Abstract base for scene objects such as LeTerrain and LeSkyBox, which override the empty virtual
 * Draw and Update hooks. Two flags, both true by default, are read through lowercase properties
 * and changed only through the Set methods.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace leNorvilioGameReloaded
{
    public abstract class LeComponent
    {
        /// <summary>
        /// Protected so subclasses can also change it directly.
        /// </summary>
        protected bool AutoUpdate = true;

        public bool autoUpdate
        {
            get { return AutoUpdate; }
        }

        protected bool AutoDraw = true;

        public bool autoDraw
        {
            get { return AutoDraw; }
        }

        /*
         * Constructor
         */

        public LeComponent()
        { }

        /*
         * Implemented methods
         */

        public virtual void Draw(GameTime gameTime, ref Matrix ViewMatrix, ref Matrix ProjectionMatrix, LeCamera camera)
        { }

        public virtual void Update(GameTime gameTime)
        { }

        /*
         * Getters and setters
         */

        public void SetAutoDraw(bool AutoDraw)
        {
            this.AutoDraw = AutoDraw;
        }

        public void SetAutoUpdate(bool AutoUpdate)
        {
            this.AutoUpdate = AutoUpdate;
        }
    }
}
