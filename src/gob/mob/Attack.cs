/*
 * Attack objects follow the gob that made them at a fixed offset, fade out over their Duration,
 * and deal damage once when their time runs out. While alive, an Attack adds each Kob it touches
 * to a set, except its source and any the source cannot touch. When time runs out it damages each
 * Kob not on the source's Mean side, then removes itself. ClawsAttack and SpinAttack set the
 * sprite in Load, which must run before Update because Update reads the sprite's Mask. SpinAttack
 * also rotates the sprite and drives a Demon's hand animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.geom;
using Cursed.view.renders;
using Cursed.gob.mob.kob;
using Cursed;

namespace Cursed.gob.mob
{
	public class AttackInfo : MobInfo
	{
		/// <summary>
		/// The health per second removed from targets
		/// </summary>
		private float strength;

		/// <summary>
		/// Energy drained from druid
		/// </summary>
		private float energy;

		/// <summary>
		/// How long does it take for this to disappear?
		/// once it has touched a monster
		/// </summary>
		private float duration;

		public AttackInfo() : base()
		{
			strength = 0;
			energy = 0;
			duration = 0;

			this.Depth = Cursed.Const.AttackDepth;
		}

		public float Strength
		{
			get { return strength; }
			set { strength = value; }
		}

		public float Energy
		{
			get { return energy; }
			set { energy = value; }
		}
		public float Duration
		{
			get { return duration; }
			set { duration = value; }
		}
	}

	public class Attack : Mob
	{
		protected float timeLeft;
		private ICollection<Kob> targets;

		private Gob source;

		private Vector2 offset;

		public Attack(CursedGame game, AttackInfo info, Gob source, IShape shape)
			: base(game, info)
		{
			this.source = source;
			this.shape = shape;
			renderInfo = null;
			targets = new HashSet<Kob>();
			// Duration is read once here, so changing it on the info later only changes the fade
			// ratio, not the lifetime.
			timeLeft = AttackInfo.Duration;

			Transcendent = true;
			Transient = true;

			// The offset is captured once, so the attack keeps the same position relative to its
			// source as the source moves.
			offset = GobInfo.Loc - source.GobInfo.Loc;
		}

		public override void Unload()
		{
			// A Demon source gets its hands released whenever the attack is unloaded.
			if (Source is Demon)
			{
				((Demon)Source).RelaxHands();
			}
			base.Unload();
		}

		public Gob Source
		{
			get { return source; }
			set { source = value; }
		}

		public AttackInfo AttackInfo
		{
			get { return (AttackInfo)info; }
		}

		public override void Update(GameTime gameTime)
		{
			// A 16 ms frame subtracts 0.016 seconds.
			timeLeft -= gameTime.ElapsedGameTime.Milliseconds * .001f;
			GobInfo.Loc = source.GobInfo.Loc + offset;

			float ratio = timeLeft / AttackInfo.Duration;
			// Clamping keeps the alpha byte from going negative after expiry; with Duration 0.2
			// and 0.1 left, alpha is 127.
			if (ratio <  0) ratio = 0;
			Color c = ((SpriteRenderInfo)renderInfo).Mask;
			c.A = (byte)(ratio * 255);
			((SpriteRenderInfo)renderInfo).Mask = c;

			foreach (Gob g in TouchedGobs)
			{
				// The HashSet keeps each Kob once, and Kobs touched early still count even if they
				// move away before expiry.
				if (g is Kob && g != source && source.CanTouch(g))
				{
					targets.Add((Kob) g);
				}
			}

			if (timeLeft <= 0)
			{
				// Start dealing damage.
				foreach (Kob k in targets)
				{
					// Kobs on the same Mean side as a Kob source are spared.
					if(source is Kob && k.Mean == ((Kob)source).Mean)
						continue;

					// Strength is applied once as a whole; with LungeDamageFactor 3, a strength of
					// 0.25 from a lunging source becomes 0.75.
					float damage = AttackInfo.Strength;

					// Multiply with lunge if applicable.
					if (source is Mob)
						if (((Mob)source).Lunging) 
							damage *= Const.LungeDamageFactor;

					k.takeDamage(damage, source);
				}
				CursedGame.RemoveGob(this);
			}

			base.Update(gameTime);
		}
	}

	public class ClawsAttack : Attack
	{
		private static String[] sounds = { "Spirit\\SpiritAttack1", "Spirit\\SpiritAttack1", "Spirit\\SpiritAttack1" };

		public ClawsAttack(CursedGame game, AttackInfo info, Gob source, IShape shape)
			: base(game, info, source, shape)
		{
		}

		public override void Load()
		{
			
			renderInfo = new SpriteRenderInfo(shape.Bounds);
			((SpriteRenderInfo)renderInfo).Texture = CursedGame.textureLib.GetTexture("hit");
			((SpriteRenderInfo)renderInfo).Mask = Color.White;
			addRender(CursedGame.getRender(Render.RenderType.SpriteRender), renderInfo);
		}

	}

	public class SpinAttack : Attack
	{
		private float timePassed;
		public SpinAttack(CursedGame game, AttackInfo info, Gob source, IShape shape)
			: base(game, info, source, shape)
		{
			timePassed = 0;
		}

		public override void Load()
		{
			renderInfo = new SpriteRenderInfo(shape.Bounds);
			((SpriteRenderInfo)renderInfo).Texture = CursedGame.textureLib.GetTexture("spin");
			((SpriteRenderInfo)renderInfo).Mask = Color.White;
			addRender(CursedGame.getRender(Render.RenderType.SpriteRender), renderInfo);
		}

		public override void Update(GameTime gameTime)
		{
			timePassed += gameTime.ElapsedGameTime.Milliseconds * .001f;
			// Adding 2π(1 - dt/Duration) equals turning back by 2π·dt/Duration. With Duration 0.4
			// and 16 ms frames, each frame turns 0.04 of a circle, which adds up to one full turn
			// over the attack.
			AttackInfo.Theta += (float)Math.PI * 2 *
				(1 - gameTime.ElapsedGameTime.Milliseconds * .001f / AttackInfo.Duration);
			if (Source is Demon)
			{
				((Demon)Source).SpinHands(timePassed / AttackInfo.Duration);
			}
			base.Update(gameTime);
		}

	}
}
