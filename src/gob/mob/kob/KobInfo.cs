/*
 * Health and energy values for a creature. Kob clamps health at zero and drains Energy by
 * EnergyDecay per second down to zero; the defaults are 1 health and a decay of .3.
 */
namespace Cursed.gob.mob.kob
{
	public class KobInfo : MobInfo
	{
		float currentHealth;
		float maxHealth;
		
		float energy;
		float energyDecay;
		
		public KobInfo()
		{
			currentHealth = 1;
			maxHealth = 1;
			
			energy = 0;
			energyDecay = .3f;
		}
		
		public float CurrentHealth
		{
			get{ return currentHealth; }
			set{ currentHealth = value; }
		}
		public float MaxHealth
		{
			get{ return maxHealth; }
			set{ maxHealth = value; }
		}
		
		public float Energy {
			get{ return energy; }
			set{ energy = value; }
		}
		
		public float EnergyDecay {
			get{ return energyDecay; }
			set{ energyDecay = value; }
		}
	}
}
