namespace Cursed
{
	using System.Linq;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// Shared tuning numbers, colours and draw depths used across the game. Depth values order
	/// drawing: more negative values sit in front, so a new layer's value must be placed relative
	/// to its neighbours below.
	/// </summary>
	public class Const
	{
		/// <summary>
		/// the view size of what is drawn
		/// </summary>
		public const float ViewSize = 12;

		/// <summary>
		/// How far away from the active region something can be before it becomes deactive
		/// </summary>
		public const float ActiveRegionBuffer = 12;

		/// <summary>
		/// Max pushing allowed
		/// </summary>
		public const float maxPush = .05f;		

		/// <summary>
		/// 0 for no bounce, 1 for full bounce 
		///  velociy == (1 + restitution) velocity 
		/// at impact
		/// </summary>
		public const float RestitutionCoeff = 0.0f;


		/// <summary>
		/// How the fog drops from the view. 
		/// Loss == %screen touching fog * fogFactor
		/// </summary>
		public const float FogFactor = (ViewSize * 2.0f / 3.0f);

		/// <summary>
		/// Width of fog in meters
		/// </summary>
		public const float FogWidth = (ViewSize * 2.0f / 3.0f);

		/// <summary>
		/// Upper bound on children per quad tree node.
		/// </summary>
		public const int MaxQTChildren = 6;
		/// <summary>
		/// Number of overlap-resolving passes per update; each pass moves objects by at most
		/// maxPush scaled by PushFactor.
		/// </summary>
		public const int PushIterations = 1;
		public const float PushFactor = 1.0f;



		/// <summary>
		/// Byte overloads give channels in 0-255; the float overloads further down take 0-1 values
		/// instead.
		/// </summary>
		public static Color PrimaryGreen = new Color((byte)64, (byte)116, (byte)64);
		public static Color PrimaryBrown = new Color((byte)128, (byte)58, (byte)0);
		public static Color PrimaryPurple = new Color((byte)42, (byte)4, (byte)86);

		public static Color DarkGreen1 = new Color((byte)56, (byte)82, (byte)24);
		public static Color DarkGreen2 = new Color((byte)37, (byte)68, (byte)0);
		public static Color LightGreen1 = new Color((byte)125, (byte)203, (byte)65);
		public static Color DarkBrown = new Color((byte)90, (byte)55, (byte)27);
		/// <summary>
		/// Slightly off white, 0.9 in each channel, so it stays distinct from a pure white mask.
		/// </summary>
		public static Color White = new Color(0.9f, 0.9f, 0.9f);

		public static Color LightPurple1 = new Color((byte)165, (byte)64, (byte)193);
		public static Color LightPurple2 = new Color((byte)175, (byte)112, (byte)193);
		public static Color LightBrown1 = new Color((byte)209, (byte)127, (byte)66);
		public static Color LightBrown2 = new Color((byte)209, (byte)157, (byte)119);
		public static Color Pink1 = new Color((byte)204, (byte)117, (byte)142);
		public static Color Pink2 = new Color((byte)204, (byte)65, (byte)105);

		/// <summary>
		/// Opaque black; the byte constructor without alpha leaves it at full alpha.
		/// </summary>
		public static Color Black = new Color((byte)0, (byte)0, (byte)0);
		public static Color Gray = new Color(0.5f, 0.5f, 0.5f);
		public static Color Blue = new Color((byte)1, (byte)62, (byte)79);
		/// <summary>
		/// Same hue as Blue with alpha 60 of 255, roughly a quarter opacity.
		/// </summary>
		public static Color TransparentBlue = new Color((byte)1, (byte)62, (byte)79, (byte)60);


		/// <summary>
		/// How far away from the player is the root position of the spell cursor 
		/// </summary>
		public static float MouseSpeed = 15;

		/// <summary>
		/// trigger pressure before mouse control initiates
		/// </summary>
		public static float TriggerThreshold = .1f;


		/// <summary>
		/// The graphics depth for wands (to make it look like they're in your hand)
		/// </summary>
		public const float WandDepth = -48;

		/// <summary>
		/// graphics depth of sparks coming from the wand
		/// (preferrably in front of wands, behind everything else)
		/// </summary>
		public const float SparkDepth = -50;

		/// <summary>
		/// The graphics depth of trigger zones
		/// </summary>
		public const float TriggerZoneDepth = -47;

		/// <summary>
		/// Graphics depth of life bars (should be in front of monsters
		/// but behind most other things)
		/// </summary>
		public const float LifeBarDepth = 	-20;

		/// <summary>
		/// Graphis depth of chooser control 
		/// </summary>
		public const float ChooserDepth = -15;

		/// <summary>
		/// Graphics depth of the fog. Should be in front of all objects
		/// to be considered, but behind the hud
		/// </summary>
		public const float FogDepth = -10;

		/// <summary>
		/// The graphics depth of trees
		/// </summary>
		public const float TreeDepth = -7;

		/// <summary>
		/// Depth of walls (coliders)
		/// </summary>
		public const float WallDepth = -5;

		/// <summary>
		/// The graphics depth of closed doors
		/// </summary>
		public const float DoorClosedDepth = -5;

		/// <summary>
		/// Graphics depth of attack/spell hitregions
		/// </summary>
		public const float AttackDepth = -2;
		
		/// <summary>
		/// Graphics depth of shrubs
		/// </summary>
		public const float ShrubDepth = -1.50f;

		/// <summary>
		/// Rendering depth of familiars
		/// </summary>
		public const float FamiliarDepth = -1.2f;

		/// <summary>
		/// Graphics depth of the druid player
		/// </summary>
		public const float DruidDepth = -1.1f;

		/// <summary>
		/// Graphics depth for demons
		/// </summary>
		public const float DemonDepth = -1.0f;


		/// <summary>
		/// Graphics depth of life crystals
		/// </summary>
		public const float CrystalDepth = -0.6f;



		/// <summary>
		/// Graphics depth of wood that the druid sends out
		/// </summary>
		public const float WoodDepth = -0.4f;

		/// <summary>
		/// Graphics depth of an active blob
		/// </summary>
		public const float LifeBlobDepth = -0.3f;

		/// <summary>
		/// Graphics depth of spawns (underneath player characters/flowers
		/// that may spawn on top of it)
		/// </summary>
		public const float SpawnDepth = -0.2f;

		/// <summary>
		/// Graphics depth of physics stickers
		/// </summary>
		public const float StickerDepth = -0.175f;

		/// <summary>
		/// Graphics depth of the blood that is left behind
		/// after kobs get damaged
		/// </summary>
		public const float BloodStainDepth = -0.15f;

		/// <summary>
		/// Longest wait, in seconds, before a gob looks again for the mobs it can see
		/// </summary>
		public const float RescanTime = .1f;

		/// <summary>
		/// Graphics depth of a dialog above the area it is refering to
		/// </summary>
		public const float DialogDepth = -.11f;




		/// <summary>
		/// Graphics depth of foot switches and spawns
		/// </summary>
		public const float FootSwitchDepth = -.1f;

		/// <summary>
		/// Graphics depth of exits
		/// </summary>
		public const float ExitDepth = -0.1f;

		/// <summary>
		/// Graphics depth of Entrances
		/// </summary>
		public const float EntranceDepth = -0.1f;


		/// <summary>
		/// Graphics depth of bridges (above normal ground)
		/// </summary>
		public const float BridgeDepth = -.075f;


		/// <summary>
		/// The graphics depth of flowers (should be underneath shadows
		/// so that characters and trees cast a shadow on the rest of
		/// the ground, as opposed to on the outside of the ground)
		/// However it still shadows everything else like water, buildings
		/// and such, which should also be underneath shadows
		/// </summary>
		public const float FlowerDepth = -0.02f;

		/// <summary>
		/// Graphics depth of water
		/// </summary>
		public const float WaterDepth = -0.01f;

		/// <summary>
		/// The graphics depth of the ground. Should be the furthest back
		/// </summary>
		public const float GroundDepth = 0.0f;

		/// <summary>
		/// The graphics depth of opened doors
		/// </summary>
		public const float DoorOpenDepth = 0.2f;



		/// <summary>
		/// The amount of life gained upon completion of the life spell
		/// </summary>
		public const float LifeSpellAmount = 1.5f;

		/// <summary>
		/// The cost to do the life spell
		/// </summary>
		public const float LifeSpellMana = 0.02f;

		/// <summary>
		/// Time between life spell casts
		/// </summary>
		public const float LifeSpellCoolDown = 0.1f;

		/// <summary>
		/// Life blob mass per second that the life spell produces
		/// </summary>
		public const float LifePerCast = 1;

		/// <summary>
		/// The radius (m) of a life blob (d) is
		///  d = cube\root{\frac{3 V}{4 \pi}}
		/// This is the scale ratio for V to d above
		/// </summary>
		public const float LifeRange = .5f;

		/// <summary>
		/// Decay rate of the life blob in Lmc^2 (solid mass units) per second
		/// </summary>
		public const float LifeDecay = .05f;

		/// <summary>
		/// Aspect ratio (width/height) of the life blob 
		/// </summary>
		public const float LifeAspect = 5.0f;

		/// <summary>
		/// Mana spent per second spent casting wood spell
		/// </summary>
		public const float WoodSpellMana = .02f;

		/// <summary>
		/// Minimum cool down between wood fires
		/// </summary>
		public const float WoodSpellCoolDown = .2f;
		
		/// <summary>
		/// Amount of wood created per second
		/// </summary>
		public const float WoodPerCast = 5.0f;

		/// <summary>
		/// The aspect ratio of wood (length/width)
		/// </summary>
		public const float WoodRange = .5f;

		/// <summary>
		/// How fat is wood
		/// </summary>
		public const float WoodSize = 0.4f;

		/// <summary>
		/// Base health that wood has
		/// Health deducted per second when touching a Kob
		/// </summary>
		public const float WoodHealth = 0.25f;

		/// <summary>
		/// Speed of wood, also speed of cursor travel 
		/// </summary>
		public const float WoodSpeed = 5.0f;


		/// <summary>
		/// How many seconds go by before the druid releases another Wood
		/// </summary>
		public const float DruidRepoopTime = 0.18f;

		/// <summary>
		/// Wood decay rate in solid mass units per second
		/// </summary>
		public const float DruidPoopDecay = 0.5f;

		/// <summary>
		/// Mass of first wood created
		/// </summary>
		public const float DruidPoopAmount = 0.5f;

		/// <summary>
		/// The maximum mana that the druid player can have
		/// </summary>
		public const float MaxMana = 1.0f;
		
		/// <summary>
		/// Mana gained per second
		/// </summary>
		public const float ManaRegen = 0.2f;

		/// <summary>
		/// Max Druid health
		/// </summary>
		public const float DruidHealth = 3.0f;

		/// <summary>
		/// Max Druid energy
		/// </summary>
		public const float DruidEnergy = 1.0f;



		/// <summary>
		/// Cost to summon a familiar
		/// </summary>
		public const float SummonCost = 0.75f;

		/// <summary>
		/// Mana cost to recall a familiar
		/// </summary>
		public const float TeleportCost = 0.50f;

		/// <summary>
		/// Health/sec taken off when hitting with claws
		/// </summary>
		public const float DemonClawStrength = 0.25f;

		/// <summary>
		/// Amount of time that the claws stay detectable in motion
		/// </summary>
		public const float DemonClawAttackDuration = 0.2f;

		/// <summary>
		/// How long until the demon can wind up another attack
		/// </summary>
		public const float DemonClawAttackCoolDown = 0.5f;

		/// <summary>
		/// Health/sec taken off when hitting with spin
		/// </summary>
		public const float DemonSpinStrength = 0.75f;

		/// <summary>
		/// How long within tacts the spin attack detection works
		/// </summary>
		public const float DemonSpinAttackDuration = 0.4f;

		/// <summary>
		/// How long until the demon can do another spin attack
		/// </summary>
		public const float DemonSpinAttackCoolDown = 2.0f;

		/// <summary>
		/// Time between lunges
		/// </summary>
		public const float LungeCooldown = 2.0f;

		/// <summary>
		/// Multiplier for damage taken off
		/// while lunging at something
		/// </summary>
		public const float LungeDamageFactor = 3.0f;

		/// <summary>
		/// (mass/s/c^2) Rate/(time)/(Area) that energy is drained off per of life blob
		/// </summary>
		public const float LifeBlobDrainRate = 3.0f;

		/// <summary>
		/// How many stops are skipped for calculating life spellcast
		/// </summary>
		public const int LifeSkip = 3;



		/// <summary>
		/// Search limits for path finding: total cost allowed and how many nodes may be popped
		/// before giving up.
		/// </summary>
		public const float MaxPathCost = 10;
		public const float MaxPathPops = 10;


		/// <summary>
		/// The value for f(X) = X / (X + this) for xform color alpha
		/// when deciding if a familiar should be rendered
		/// </summary>
		public const float FamiliarEnergyVisibilityThreshold = -1.0f;









		/// <summary>
		/// A floating point probability that a flower with full life
		/// will drop a seed to it's adjacent cell if it is indeed adjacent
		/// </summary>
		public const float flowerSpreadEpsilon = 0.01f;

		/// <summary>
		/// Amount of columns in the life map layout for a level
		/// </summary>
		public const int LifeMapCols = 40;

		/// <summary>
		/// Amount of rows in the life map layout for a level
		/// </summary>
		public const int LifeMapRows = 30;


		/// <summary>
		/// Amount of life that a flower starts out with
		/// </summary>
		public const float baseLife = 0.1f;




		// View related framing

		public const bool FullScreen = false;

		/// <summary>
		/// Active region membership is rechecked only every this many ticks, not every frame.
		/// </summary>
		public const int TicksBetweenActiveChecks = 30;

		public const bool UpdateWithDraw = true;

		/// <summary>
		/// How long to fade out when player dies.
		/// </summary>
		public const float DieFadeOutTime = 0.5f; // In seconds.

		/// <summary>
		/// How long to fade in when a level is spawned in.
		/// </summary>
		public const float SpawnFadeInTime = 0.5f;

		/// <summary>
		/// How long to fade out before warping to next level
		/// </summary>
		public const float LoadFadeOutTime = 0.5f;

		/// <summary>
		/// How long to fade in after warping to next level
		/// </summary>
		public const float LoadFadeInTime = 0.5f;


		/// <summary>
		/// Menu button size as a fraction of the screen, in the 0-1 range.
		/// </summary>
		public const float menuButtonHeight = 0.1f;
		public const float menuButtonWidth = 0.2f;
	}
}
