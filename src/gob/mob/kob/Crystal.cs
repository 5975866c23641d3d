using System;
using System.Linq;
using Cursed.view.renders;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.geom;

namespace Cursed.gob.mob.kob
{
	/// <summary>
	/// Settings for a crystal that lifts the energy of kobs in sight of it.
	/// </summary>
	public class CrystalInfo : MobInfo
	{
		/// <summary>
		/// Would an enemy of the druid bother to touch this (other than darting)?
		/// </summary>
		private bool mean;

		/// <summary>
		/// How much mass of life this life source gives off
		/// </summary>
		private float givenEnergy;

		/// <summary>
		/// Width of the life source (standard deviation)
		/// </summary>
		private float width;

		public CrystalInfo() : base()
		{
			ViewRange = 3;
			mean = false;
			width = 3;
			givenEnergy = 1;
			Stuck = true;
			Preset = "LifeCrystal";
			Depth = Const.CrystalDepth;
		}

		public override Gob Create(CursedGame game)
		{
			return new Crystal(game, this);
		}

		public bool Mean
		{
			get { return mean; }
			set { mean = value; }
		}
		public float GivenEnergy
		{
			get { return givenEnergy; }
			set { givenEnergy = value; }
		}

		public float Width
		{
			get { return width; }
			set { width = value; }
		}

	}
	/// <summary>
	/// A fixed crystal that sets every kob it sees to at least its given energy.
	/// </summary>
	public class Crystal : Mob
	{
		public Crystal(CursedGame game, CrystalInfo info)
			: base(game, info)
		{
			Transcendent = false;
			Transient = false;
			IsEffect = false;
			Inert = false;
		}

		public override void Load()
		{
			shape = new Cursed.geom.Circle(Vector2.Zero, 0.5f);
			base.Load();
		}

		/// <summary>
		/// Gaussian falloff on the squared distance. At distance 0 it is GivenEnergy; at squared
		/// distance 3 with width 3 it is about 0.37 times that.
		/// </summary>
		public float EnergyAt(Vector2 loc)
		{
			float distanceSquared = (GobInfo.Loc - loc).LengthSquared();

			return CrystalInfo.GivenEnergy * (float)Math.Exp(-distanceSquared/CrystalInfo.Width);
		}

		public override void Update(GameTime gameTime)
		{
			foreach (Gob g in SeenMobs)
			{
				if (g is Kob)
				{
					// This is a floor, not an addition, so a kob already above GivenEnergy is left
					// unchanged.
					Kob k = (Kob)g;

					// Raise the energy to at least what this crystal gives.
					k.KobInfo.Energy = Math.Max(k.KobInfo.Energy, CrystalInfo.GivenEnergy);
				}
			}
			base.Update(gameTime);
		}

		public CrystalInfo CrystalInfo
		{
			get { return (CrystalInfo)info; }
		}
	}
}
