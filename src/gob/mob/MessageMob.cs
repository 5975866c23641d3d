/*
 * A dialog-rendered mob that fades out after the druid player has come near and then moved away.
 * Load builds and formats its DialogRenderInfo. Update tracks the player's distance with two
 * latched flags and, once the second is set, lowers the mask alpha each frame.
 */
using Cursed.view.renders;
using Microsoft.Xna.Framework;
using Cursed.geom;
using Cursed.view;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.gob.mob
{
    class MessageMob : Mob
    {
        public MessageMob(CursedGame game, MessageMobInfo info) : base(game, info)
        {
            Transcendent = true;
            Inert = false;
            Transient = false;
            IsEffect = true;
        }

        public override void Load()
        {
            shape = new Rect(Vector2.Zero, 1, 1);
            MobInfo.Depth = -0.11f;
            clearRenders();
            DialogRenderInfo dri = new DialogRenderInfo();
            dri.Mask = Color.White;
            dri.Line = MessageMobInfo.Line;
            dri.Pos = GobInfo.Loc;
            dri.MaxWidth = MessageMobInfo.MaxWidth;
            renderInfo = dri;
            ((DialogRender)CursedGame.getRender(Render.RenderType.DialogRender)).format((DialogRenderInfo)renderInfo);
            addRender(CursedGame.getRender(Render.RenderType.DialogRender), dri);
            updateTransform();
            updateRenderTransform(renderInfo);
        }

        public MessageMobInfo MessageMobInfo
        {
            get
            {
                return (MessageMobInfo)info;
            }
        }

        /// <summary>
        /// seen latches when the player first comes within 4 units; saw latches only after that,
        /// once the player is more than 8 units away. Neither flag is ever cleared.
        /// </summary>
        bool seen = false;
        bool saw = false;
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (!seen)
            {
                if (CursedGame.DruidPlayer != null && (MobInfo.Loc - CursedGame.DruidPlayer.Loc).Length() < 4)
                {
                    seen = true;
                }
            }
            else
            {
                if (CursedGame.DruidPlayer != null && (MobInfo.Loc - CursedGame.DruidPlayer.Loc).Length() > 8)
                {
                    saw = true;
                }
            }
            if (saw && renderInfo.Mask.A > 0)
            {
                Color c = renderInfo.Mask;
                // Alpha drops by 255 per second of frame time: a 16 ms frame gives 4.08, cast to
                // 4. The check below keeps the byte from going below 0, and the mob stays in play
                // at alpha 0.
                byte decay = (byte)(255 * gameTime.ElapsedGameTime.Milliseconds * 0.001f);
                if (decay > c.A)
                {
                    c.A = 0;
                }
                else
                {
                    c.A -= decay;
                }
                renderInfo.Mask = c;
            }
        }
    }
}
