using System.Collections.Generic;
using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view
{
    /// <summary>
    /// The player's bars, drawn in screen space over the scene in the order they were added.
    /// </summary>
    public class HUD
    {
        private List<HUDBar> components = new List<HUDBar>();

        public void AddComponent(HUDBar component)
        {
            components.Add(component);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            foreach (HUDBar component in components)
            {
                component.Draw(spriteBatch);
            }
        }
    }

    /// <summary>
    /// A bar in screen pixels over a half-transparent black back, filled from the left by a
    /// fraction of one of the druid's stats. Shows nothing without a druid.
    /// </summary>
    public abstract class HUDBar
    {
        protected Rectangle bounds;
        protected Druid druid;
        private Color color;

        protected HUDBar(Rectangle bounds, Druid druid, Color color)
        {
            this.bounds = bounds;
            this.druid = druid;
            this.color = color;
        }

        /// <summary>
        /// Filled fraction, 0 to 1; read only when there is a druid.
        /// </summary>
        protected abstract float Fraction { get; }

        public void Draw(SpriteBatch spriteBatch)
        {
            if (druid == null)
                return;
            Texture2D square = CursedGame.textureLib.GetTexture("square");
            spriteBatch.Draw(square, bounds, new Color(0f, 0f, 0f, 0.5f));
            spriteBatch.Draw(square, new Rectangle(bounds.X, bounds.Y, (int)(bounds.Width * Fraction), bounds.Height), color);
        }
    }
}
