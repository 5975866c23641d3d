using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.sound;

namespace Cursed.gob.mob.kob {
	/// <summary>
	/// The parent class of all creatures with health and energy.
	/// </summary>
	public class Kob : Mob {
		protected Sound hitSound;
		protected Sound deathSound;
		protected LifeBar bar;
		protected bool mean;
		
		Gob lastAttacker;
		float timeToDie;
		
		public Kob(CursedGame game, KobInfo info) 
			: base(game, info) {
			
			hitSound = null;
			bar = null;
			mean = true;
			
			DepthSpan = 1;
			
			timeToDie = float.PositiveInfinity;
		}
		
		public Gob LastAttacker {
			// An attacker that is no longer loaded is reported as null.
			get{ if(lastAttacker != null && lastAttacker.Loaded) return lastAttacker; else return null; }
		}
		
		public virtual bool Mean {
			get{ return mean; }
		}
		
		public KobInfo KobInfo {
			get{ return (KobInfo) info; }
		}
		
		/// <summary>
		/// This routine is called every cycle to update this object.
		/// </summary>
		/// <param name="gameTime">
		/// A <see cref="GameTime"/>
		/// </param>
		public override void Update(GameTime gameTime)
		{
			//Kob gets more and more transparent as timeToDie approaches zero
			float percentAlive = Math.Min(1f, timeToDie / .5f);
			// Alpha is multiplied again every frame, so the fade compounds and runs faster than
			// linear.
			if(percentAlive < 1)
			{
				foreach(RenderPair render in renders)
				{
					Color dyingColor = render.info.Mask;
					dyingColor.A = (byte) (dyingColor.A * percentAlive);
					render.info.Mask = dyingColor;
				}
			}
			
			//When kob's time is up, remove him from the game.
			if(timeToDie <= 0)
				CursedGame.RemoveGob(this);
			
			//Increment his countdown
			timeToDie -= gameTime.ElapsedGameTime.Milliseconds * .001f;
			
			KobInfo.Energy -= gameTime.ElapsedGameTime.Milliseconds * 0.001f * KobInfo.EnergyDecay;
			if(KobInfo.Energy < 0) {
				KobInfo.Energy = 0f;
			}
			
			// Health is held at 0 or more so the life bar percent never goes negative.
			KobInfo.CurrentHealth = Math.Max(0, KobInfo.CurrentHealth);
			
			if(bar != null)
				bar.Percent = KobInfo.CurrentHealth / KobInfo.MaxHealth;
			
			base.Update(gameTime);
		}
		
		public void addLifeBar() {
			bar = new LifeBar(CursedGame, new LifeBarInfo());
			bar.Source = this;
			CursedGame.AddGob(bar);
		}
		
		/// <summary>
		/// When a kob gets attacked, he takes damage.
		/// </summary>
		/// <param name="damage">
		/// A <see cref="System.Single"/>
		/// </param>
		public virtual void takeDamage(float damage, Gob source) {
			// The attacker is recorded even on the killing blow.
			lastAttacker = source;
			KobInfo.CurrentHealth -= damage;
			
			if(KobInfo.CurrentHealth <= 0) {
				//ded.
				die();
			} else {
				if(hitSound != null) {
					hitSound.stop();
					hitSound.play();
				}
			}
			
			if(bar != null)
				bar.hit();
		}
		
		public virtual void die()
		{
			if(deathSound != null) {
				deathSound.play();
			}
			
			foreach(Gob gob in CursedGame.GetLabeledGobs(GobInfo.Label))
			{
				gob.GobInfo.Triggered = true;
			}
			
			// Only shortens the countdown, so dying twice does not restart the fade.
			if(timeToDie > .5f) timeToDie = .5f;
		}
		
		/// <summary>
		/// The life bar is a separate gob and has to be removed along with the kob.
		/// </summary>
		public override void Unload()
		{
			if(bar != null) CursedGame.RemoveGob(bar);
			base.Unload();
		}
	}
}
