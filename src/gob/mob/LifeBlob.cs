using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.view.renders;
using Cursed.geom;
using Cursed.gob.mob.kob;

namespace Cursed.gob.mob
{
	/// <summary>
	/// Settings for a life blob. Scale follows the aspect ratio times the max amount: 5 * 0.5 gives
	/// 2.5.
	/// </summary>
	public class LifeBlobInfo : MobInfo
	{
		/// <summary>
		/// How much mass is contained in this blob
		/// </summary>
		private float amount;
		
		/// <summary>
		/// How much mass can be contained in this blob
		/// </summary>
		private float maxAmount;

		/// <summary>
		/// The width/height ratio of this blob
		/// </summary>
		private float sizeRatio;

		/// <summary>
		/// how many solid mass units per second go away when free for wind.
		/// </summary>
		private float decay;

		public LifeBlobInfo() : base()
		{
			amount = .5f;
			maxAmount = .5f;
			decay = Const.LifeDecay;
			sizeRatio = Const.LifeAspect;
			this.Depth = Const.LifeBlobDepth;
			
			// Set after the fields so the default ratio and max are applied; changing either later
			// does not rescale.
			Scale = SizeRatio * MaxAmount;
		}

		public override Gob Create(CursedGame game)
		{
			return new LifeBlob(game, this);
		}

		public float Amount
		{
			get { return amount; }
			set { amount = value; }
		}
		public float MaxAmount
		{
			get { return maxAmount; }
			set { maxAmount = value; }
		}
		public float SizeRatio
		{
			get { return sizeRatio; }
			set { sizeRatio = value; }
		}
		public float Decay
		{
			get { return decay; }
			set { decay = value; }
		}

	}

	/// <summary>
	/// A decaying blob that hands its mass to kobs touching it as energy, and is removed once empty
	/// or far from the druid.
	/// </summary>
	class LifeBlob : Mob
	{
		// The mob (druid) that created the blob.
		private Cursed.gob.mob.kob.Druid source;


		public LifeBlob(CursedGame game, LifeBlobInfo info)
			: base(game, info)
		{
			Transient = true;
			Transcendent = true;

			source = null;
		}

		public Druid Source
		{
			get { return source; }
			set { source = value; }
		}

		public override void Load()
		{
			shape = new Circle(Vector2.Zero, 0.5f);
		}

		public override void Update(GameTime gameTime)
		{
			if (CursedGame.DruidPlayer != null)
			{
				// Blobs more than 10 units from the druid player are dropped.
				if ((CursedGame.DruidPlayer.DruidInfo.Loc - MobInfo.Loc).Length() > 10)
				{
					// remove once too far away from the druid
					CursedGame.RemoveGob(this);
					return;
				}
			}

			// Decay per frame; at 0.05 per second a 0.5 blob lasts 10 seconds if nothing touches
			// it.
			LifeBlobInfo.Amount -= LifeBlobInfo.Decay * gameTime.ElapsedGameTime.Milliseconds / 1000.0f;

			// scan touching monsters and energize them.
			int count = 0;
			// First pass counts the touching kobs so the drain can be split evenly among them.
			foreach (Gob g in TouchedGobs)
			{
				if (g == Source)
					continue;

				if (g is Kob)
				{
					if ((Source != null) && (((Kob)g).Mean == Source.Mean)) continue;
					count++;
				}
			}

			// Give to our kobs.
			foreach (Gob g in TouchedGobs)
			{
				if (g == Source)
					continue;

				if (g is Kob)
				{
					Kob k = (Kob)g;
					if ((Source != null) && (k.Mean == Source.Mean)) continue;

					// Each kob's share: 3.0 * amount / count per second. With amount 0.5 and two
					// kobs that is 0.75 per second each.
					var diff = Const.LifeBlobDrainRate * LifeBlobInfo.Amount / count;
					diff *= gameTime.ElapsedGameTime.Milliseconds * .001f;



					// familiar get other stuff done when tethered
					if (!(k is Familiar))
						k.KobInfo.Energy += diff;

					LifeBlobInfo.Amount -= diff;
				}
			}

			// Removed at zero or below; the drain can push the amount negative within a frame.
			if (LifeBlobInfo.Amount <= 0)
			{
				CursedGame.RemoveGob(this);
			}

			base.Update(gameTime);
		}

		public LifeBlobInfo LifeBlobInfo
		{
			get { return (LifeBlobInfo)info; }
		}
	}
}
