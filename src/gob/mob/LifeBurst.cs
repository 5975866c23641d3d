/*
 * A short-lived green spell flash. Each burst starts at a random angle, spins in a random
 * direction, and fades its sprite to transparent over LifeSpan seconds, then removes itself.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob;
using Cursed.geom;
using Cursed.view.renders;

namespace Cursed.gob.mob
{
	public class LifeBurstInfo : MobInfo
	{
        private float lifeSpan;
        public float LifeSpan { get { return this.lifeSpan; } set { this.lifeSpan = value; } } 

		public LifeBurstInfo()
            : base()
		{
            this.lifeSpan = 0.5f;
            this.Depth = -48;
		}
	}

	public class LifeBurst : Mob
	{
        private float timeLeft;
        private int dir;
		public LifeBurst(CursedGame cursed, LifeBurstInfo info) : base(cursed, info)
        {
            this.timeLeft = info.LifeSpan;
            // Next(2) is 0 or 1, so dir is +1 or -1 and picks the spin direction.
            this.dir = 1 - 2*CursedGame.Random.Next(2);
            this.Transient = true;
            this.Transcendent = true;
            this.IsEffect = true;
		}

		public override void Load()
		{
			shape = new Circle(Vector2.Zero, 0.5f);
            this.LifeBurstInfo.Theta = (float)(CursedGame.Random.NextDouble() * 2 * Math.PI);

            // sprite burst
            renderInfo = new SpriteRenderInfo(shape.Bounds);
            (renderInfo as SpriteRenderInfo).Texture = CursedGame.textureLib.GetTexture("lifeSpell");
            (renderInfo as SpriteRenderInfo).Mask = Const.PrimaryGreen;

            addRender(CursedGame.getRender(Render.RenderType.SpriteRender), renderInfo);
 		}

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            this.timeLeft -= (float)gameTime.ElapsedGameTime.Milliseconds * 0.001f;
            // Spin advances by 2 radians per second of frame time, signed by dir.
            this.LifeBurstInfo.AcutallySetThetaSeriouslyGuys += this.dir * (float)gameTime.ElapsedGameTime.Milliseconds * 0.001f * 2;
            // The fraction of life left drives alpha: with LifeSpan 0.5 and 0.25 s left it is 0.5,
            // giving alpha 127. Below zero it clamps to 0 for this last frame while the burst is
            // removed.
            float lifeFraction = this.timeLeft / this.LifeBurstInfo.LifeSpan;
            if (lifeFraction < 0) {
                lifeFraction = 0;
                this.CursedGame.RemoveGob(this);
            }
            
            Color mask = (renderInfo as SpriteRenderInfo).Mask;
            mask.A = (byte)(lifeFraction * 255);
            (renderInfo as SpriteRenderInfo).Mask = mask;

            base.Update(gameTime);
        }

		public LifeBurstInfo LifeBurstInfo
		{
			get
			{
				return this.info as LifeBurstInfo;
			}
		}
	}
}
