/*
 * A brief tinted flash. SparkInfo supplies colour, base transparency and a duration (0.2 s by
 * default). The spark fades its mask alpha linearly from Transparency to zero over that time, then
 * removes itself.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob.effects
{
    public class SparkInfo : MobInfo
    {
        private Color color;
        private float duration;

        public SparkInfo()
        {
            this.color = Color.White;
            this.duration = 0.2f;
            this.Scale = 0.4f;
            this.Depth = Const.SparkDepth;
            this.Preset = "Spark";
            this.Texture = "crystal";
        }

        public override Gob Create(CursedGame game)
        {
            return new Spark(game, this);
        }

        public Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                this.color = value;
            }
        }

        public float Duration
        {
            get
            {
                return this.duration;
            }
            set
            {
                this.duration = value;
            }
        }
    }

    public class Spark : Mob
    {
        private float timeLeft;

        public Spark(CursedGame game, SparkInfo info)
            : base(game, info)
        {
            this.IsEffect = true;
            this.Transient = true;
            this.Transcendent = true;
        }

        public override void Load()
        {
            base.Load();

            // The countdown starts at Load, not at construction.
            this.timeLeft = this.SparkInfo.Duration;

            this.shape = new Rect(Vector2.Zero, 1.0f, 1.0f);
            Color c = this.SparkInfo.Color;
            // The first frame shows the full Transparency alpha; Update then scales it down.
            c.A = (byte)(this.SparkInfo.Transparency * 255);
            this.renderInfo.Mask = c;
        }

        public override void Update(GameTime gameTime)
        {
            this.timeLeft -= (float)gameTime.ElapsedGameTime.Milliseconds * 0.001f;

            // Removal is requested here, but this frame still finishes and writes a zero alpha.
            if (this.timeLeft < 0)
                this.CursedGame.RemoveGob(this);

            // Alpha is Transparency times the fraction of time left: with Transparency 1, Duration
            // 0.2 and 0.1 s left it is 0.5, giving alpha 127. The clamp keeps the byte cast within
            // 0 to 255, including on the removal frame when timeLeft is negative.
            float alpha = this.SparkInfo.Transparency * this.timeLeft / this.SparkInfo.Duration;

            if (alpha < 0) alpha = 0.0f;
            if (alpha > 1) alpha = 1.0f;

            Color c = this.SparkInfo.Color;
            c.A = (byte)(alpha * 255);

            this.renderInfo.Mask = c;

            base.Update(gameTime);
        }

        public SparkInfo SparkInfo
        {
            get
            {
                return this.info as SparkInfo;
            }
        }
    }
}
