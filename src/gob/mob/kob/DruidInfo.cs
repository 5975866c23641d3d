/*
 * Holds a druid's live and starting state: health and mana with their per-second regeneration
 * rates, whether it is the player, which familiar is active, and movement and display defaults.
 * Druid reads and writes these values every frame, and Create turns the info into a Druid.
 */
namespace Cursed.gob.mob.kob
{
	public class DruidInfo : KobInfo
	{
		float healthRegen;
		float currentMana;
		float maxMana;
		float manaRegen;
		bool isPlayer;
		
		bool hasFamiliar0;
		bool hasFamiliar1;
		
		int whichFamiliar;
		
		public DruidInfo() {
			Thrust = 20.0f;
			Drag = 5.0f;
			
			healthRegen = 0.05f;
			// Starting mana is 1 whatever MaxMana is, and starting health is 3 whatever MaxHealth
			// is.
			currentMana = 1.0f;
			maxMana = Const.MaxMana;
			manaRegen = Const.ManaRegen;
			isPlayer = false;
			
			Depth = Const.DruidDepth;
			
			ViewRange = 10;
			
			Preset = "Druid";
			
			Energy = 0f;
			EnergyDecay = 0.3f;
			CurrentHealth = 3;
			MaxHealth = Const.DruidHealth;
			
			hasFamiliar0 = true;
			hasFamiliar1 = false;
			// 0 selects the first familiar type; Druid sets -1 after a dismissal to stop the
			// automatic summon.
			whichFamiliar = 0;
		}
		
		public override Gob Create(CursedGame game)
		{
			return new Druid(game, this);
		}
		
		public float HealthRegen {
			get{ return healthRegen; }
			set{ healthRegen = value; }
		}
		
		public float CurrentMana {
			get{ return currentMana; }
			set{ currentMana = value; }
		}
		
		public float MaxMana {
			get{ return maxMana; }
			set{ maxMana = value; }
		}
		
		public float ManaRegen {
			get{ return manaRegen; }
			set{ manaRegen = value; }
		}
		
		public bool IsPlayer {
			get{ return isPlayer; }
			set{ isPlayer = value; }
		}
		
		public bool HasFamiliar0 {
			get {
				return hasFamiliar0;
			}
			set {
				hasFamiliar0 = value;
			}
		}
		
		public bool HasFamiliar1 {
			get {
				return hasFamiliar1;
			}
			set {
				hasFamiliar1 = value;
			}
		}
		
		public int WhichFamiliar {
			get {
				return whichFamiliar;
			}
			set {
				whichFamiliar = value;
			}
		}
	}
}
