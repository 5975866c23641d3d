/*
 * Creates fading blood stains. BloodStainInfo holds the tint and the fade time in seconds, default
 * 3, and creates the stain. The stain is an effect, so it is left out of collisions. Each Update
 * counts the remaining time down and scales the tint's alpha with it, and the stain removes itself
 * once the time reaches zero.
 */
using Cursed.gob.mob;
using Cursed.gob;
using Cursed.gob.tile;
using Cursed.geom;

using Box2D.XNA;



using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace Cursed.gob.mob.effects
{
    public class BloodStainInfo : MobInfo
    {
        private Color color;
        private float duration;

        public BloodStainInfo()
        {
            color = Color.White;
            Depth = Const.BloodStainDepth;
            duration = 3;
            Texture = "BloodSheet";
            Preset = "BloodStain";
        }

        public override Gob Create(CursedGame game)
        {
            return new BloodStain(game, this);
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
    public class BloodStain : Mob
    {
        private float timeLeft;

        public BloodStain(CursedGame game, BloodStainInfo info) :
            base(game, info)
        {
            IsEffect = true;
            Transcendent = true;
            Transient = true;
        }

        public override void Load()
        {
            base.Load();
            timeLeft = BloodStainInfo.Duration;
            // A fixed 1 by 1 rect, whatever shape base.Load set.
            shape = new Rect(Vector2.Zero, 1, 1);
        }

        public BloodStainInfo BloodStainInfo { get { return (BloodStainInfo)info; } }

        public override void Update(GameTime gameTime)
        {
            // Milliseconds is the millisecond part of the elapsed time.
            timeLeft -= gameTime.ElapsedGameTime.Milliseconds * 0.001f;
            if (timeLeft <= 0)
            {
                CursedGame.RemoveGob(this);
            }

            // Alpha follows the remaining fraction. With duration 3 and 1.5 s left, part is 0.5
            // and alpha is (byte)127.5 = 127. The clamp keeps alpha at 0 on the removal frame,
            // when timeLeft has gone negative.
            float part = timeLeft / BloodStainInfo.Duration;
            if(part < 0) part = 0;
            if(part > 1) part = 1;
            Color color = BloodStainInfo.Color;
            color.A = (byte) (part * 255);
            renderInfo.Mask = color;
            base.Update(gameTime);
        }
    }
}
