/*
 * A short-lived wooden projectile and the info that spawns it. WoodInfo carries a lifetime in
 * seconds and a target point, and its Create builds the matching Wood. A Wood flies along its
 * velocity and sticks in place when it comes within 0.5 units of Destination or touches a mob
 * other than its Source or the source's familiars. It fades out linearly over its lifetime and
 * removes itself when the time runs out.
 */
using System;
using Cursed.geom;
using Microsoft.Xna.Framework;
using Cursed.view;
using Cursed.view.renders;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob.kob;

namespace Cursed.gob.mob
{
    public class WoodInfo : KobInfo
    {
        public WoodInfo()
        {
            duration = 3;
            destination = Vector2.Zero;
            Stuck = false;
            Mass = .1f;
            Depth = Const.WoodDepth;
            CurrentHealth = Const.WoodHealth;
            MaxHealth = Const.WoodHealth;
        }

        float duration;
        public float Duration
        {
            get
            {
                return duration;
            }
            set
            {
                duration = value;
            }
        }
        Vector2 destination;
        public Vector2 Destination
        {
            get
            {
                return destination;
            }
            set
            {
                destination = value;
            }
        }

        public override Gob Create(CursedGame game)
        {
            return new Wood(game, this);
        }
    }

    public class Wood : Kob
    {
        public Wood(CursedGame game, WoodInfo info)
            : base(game, info)
        {
            Transient = true;
            Transcendent = false;
            source = null;
            FaceWalk = false;
            // The countdown is copied here, so a later change to Duration alters the fade ratio
            // but not the lifetime.
            timeLeft = WoodInfo.Duration;
        }

        Druid source;
        public Druid Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
            }
        }

        float timeLeft;

        public override void Load()
        {
            shape = new Circle(Vector2.Zero, Const.WoodSize);
            renderInfo = new SpriteRenderInfo(shape.Bounds);
            renderInfo.Texture = CursedGame.textureLib.GetTexture("WoodShot");
            renderInfo.Mask = new Color((byte)92, (byte)51, (byte)23);
            addRender(CursedGame.getRender(Render.RenderType.SpriteRender), (SpriteRenderInfo)renderInfo);
        }

        public override bool CanTouch(Gob other)
        {
            if (other is Wood) return false;
            // While flying, wood never touches its own source. It never touches other wood or any
            // gob that is not a mob; once stuck, the source can touch it too.
            if (!MobInfo.Stuck && other == source) return false;
            if (!(other is Mob)) return false;
            return base.CanTouch(other);
        }

        public override void Update(GameTime gameTime)
        {
            timeLeft -= gameTime.ElapsedGameTime.Milliseconds * .001f;
            if (timeLeft <= 0)
            {
                // RemoveGob is called on every update once time has run out, and the rest of this
                // update still runs.
                CursedGame.RemoveGob(this);
            }
            
            // A squared distance below .25 means the wood is within 0.5 units of the destination.
            if ((GobInfo.Loc - WoodInfo.Destination).LengthSquared() < .25f) Stick();
            if (!MobInfo.Stuck)
            {
                // While flying, the heading follows the velocity and spin is zeroed; a stuck wood
                // keeps its last angle.
                MobInfo.AcutallySetThetaSeriouslyGuys = (float)Math.Atan2((WoodInfo.Vel.Y), (WoodInfo.Vel.X));
                MobInfo.Omega = 0;
                // Other wood, transcendent gobs, the source and familiars mastered by the source
                // do not stop it. Stick may run more than once in a frame, each time setting the
                // same state.
                foreach (Gob g in TouchedGobs)
                {
                    if (g is Wood) continue;
                    if (g.Transcendent) continue;
                    if (g == Source) continue;
                    if (g is Familiar && ((Familiar)g).Master == Source)
                    {
                        continue;
                    }
                    Stick();
                }
            }
            // Alpha follows the remaining lifetime: with Duration 3 and 1.5 s left, the factor is
            // .5 and alpha is 127.
            float factor = timeLeft / WoodInfo.Duration;
            if (factor < 0) factor = 0;
            if (factor > 1) factor = 1;
            renderInfo.Mask = new Color((byte)92, (byte)51, (byte)23, (byte)(factor * 255));
            base.Update(gameTime);
        }

        
        public void Stick()
        {
            // Zeroing the velocity holds the wood in place, and the stuck flag opens CanTouch to
            // the source.
            MobInfo.Stuck = true;
            MobInfo.Vel = Vector2.Zero;
            renderInfo.Texture = CursedGame.textureLib.GetTexture("wood");
        }

        public WoodInfo WoodInfo
        {
            get
            {
                return (WoodInfo)info;
            }
        }
    }
}
