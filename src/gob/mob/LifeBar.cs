/*
 * Draws a health bar that follows a source mob. Load copies the source's shape, doubles its scale
 * and attaches a lifebar render, so Source must be set before Load. Each Update moves the bar to
 * the source and fades it out as the countdown restarted by hit() runs down.
 */
using Cursed.geom;
using Microsoft.Xna.Framework;
using Cursed.view;
using Cursed.view.renders;

namespace Cursed.gob.mob
{
    public class LifeBarInfo : MobInfo
    {
        /// <summary>
        /// Seconds the bar stays visible after a hit. It also divides the remaining time to give
        /// visibility.
        /// </summary>
        float delay;

        public LifeBarInfo()
        {
            Depth = Const.LifeBarDepth;
            delay = .75f;
        }

        public float Delay { get { return delay; } set { delay = value; } }
    }

    public class LifeBar : Mob
    {
        public Mob source;
        /// <summary>
        /// Seconds left before the bar is fully faded. Zero until the first hit, so the bar starts
        /// invisible.
        /// </summary>
        float timeLeft;

        public LifeBar(CursedGame game, LifeBarInfo info)
            : base(game, info)
        {
            Transcendent = true;
            Transient = true;
            IsEffect = true;
        }

        public Mob Source { get { return source; } set { source = value; } }

        public override void Load()
        {
            shape = source.Shape;
            MobInfo.Scale = source.MobInfo.Scale * 2;
            renderInfo = new LifebarRenderInfo(shape.Bounds);
            ((LifebarRenderInfo)renderInfo).Texture = CursedGame.textureLib.GetTexture("LifeBar");
            addRender(this.CursedGame.getRender(Render.RenderType.LifebarRender), renderInfo);
        }

        public override void Update(GameTime gameTime)
        {
            if (timeLeft > 0)
            {
                // Milliseconds is the millisecond component of the frame time, so a 16 ms frame
                // subtracts 0.016 s. The clamp keeps visibility from going negative.
                timeLeft -= gameTime.ElapsedGameTime.Milliseconds * .001f;
                if (timeLeft < 0) timeLeft = 0;
            }
            GobInfo.Loc = source.GobInfo.Loc;
            ((LifebarRenderInfo)RenderInfo).Visibility = timeLeft / LifeBarInfo.Delay;
            base.Update(gameTime);
        }

        public LifeBarInfo LifeBarInfo { get { return (LifeBarInfo)info; } }

        public void hit() 
        {
            // Each hit restarts the full fade, however much time was left.
            timeLeft = LifeBarInfo.Delay;
        }

        /// <summary>
        /// Passes straight through to the lifebar render info created in Load.
        /// </summary>
        public float Percent { get { return ((LifebarRenderInfo)RenderInfo).Percent; } set { ((LifebarRenderInfo)RenderInfo).Percent = value; } }

        public override void Unload()
        {
            base.Unload();
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }
    }
}
