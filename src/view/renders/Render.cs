using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    /// <summary>
    /// Draws RenderInfos. A gob that draws with a different render than the last one ends that
    /// render and begins its own, so Begin opens a run of Draws; CursedGame ends the last render
    /// after the draw loop.
    /// </summary>
    public abstract class Render
    {
        public enum RenderType { SpriteRender, TrailRender, DialogRender, LifebarRender, WaterRender1, WaterRender2 }

        /// <summary>
        /// Shared by all renders but DialogRender, which passes null.
        /// </summary>
        protected Effect effect;
        protected GraphicsDevice gd;

        protected Render(Effect effect, GraphicsDevice gd)
        {
            this.effect = effect;
            this.gd = gd;
        }

        /// <summary>
        /// Called once per update with the game camera.
        /// </summary>
        public virtual void Reposition(OrthoCamera camera)
        {
            if (effect == null)
                return;
            effect.Parameters["View"].SetValue(camera.View);
            effect.Parameters["Projection"].SetValue(camera.Projection);
        }

        /// <summary>
        /// Gets the first info of the run.
        /// </summary>
        public abstract void Begin(RenderInfo info);

        public abstract void End();

        public abstract void Draw(GameTime gt, RenderInfo info);
    }
}
