/*
 * A druid creature that regenerates health and mana, casts life and wood spells toward a wand that
 * follows the cursor, and keeps one familiar. Load picks player or enemy mode from
 * DruidInfo.IsPlayer. A player gets keyboard, mouse, mouse-trail, gesture, space and gamepad
 * controllers that feed input to it, and an enemy gets an EvilDruidControl. Input arrives through
 * control, which turns trails, clicks, gestures and buttons into castLife, castWood,
 * SummonFamiliar, DismissFamiliar or TeleportFamiliar; each cast spends mana and adds cooldown.
 * Update regenerates health and mana, drops life blobs while moving, and pulls a distant familiar
 * back.
 */
using System;
using Microsoft.Xna.Framework;

using Cursed.gob.mob.kob;
using Cursed.gob.mob.effects;
using Cursed.geom;
using Cursed.sound;

using Cursed.input;
using Cursed.input.util;

using Cursed.input.ai;

using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace Cursed.gob.mob.kob
{
	public class Druid : Kob
	{
		/// <summary>
		/// Set true by the first cast of a drag or click and cleared only when a MouseTrailInfo
		/// reports Finished; while it is true, mana does not regenerate and Update turns the druid
		/// toward the wand.
		/// </summary>
		private bool casting = false;
		
		private Wand wand;
		
		/// <summary>
		/// Seconds left before the next life blob is dropped behind a moving druid. Update counts
		/// it down and resets it to Const.DruidRepoopTime after each drop.
		/// </summary>
		private float timeToNextPoop;
		
		/// <summary>
		/// Target of the previous cast. Each new cast spreads its gobs along the segment from here
		/// to the new target, so a fast drag still fills the gap between samples.
		/// </summary>
		private Vector2 lastSpell;
		
		private Familiar familiar;
		
		private KeyDirectionController keyController;
		private SpaceControl spaceControl;
		private MouseController mouseController;
		private MouseTrailController mouseTrailController;
		private MouseGestureController gestureController;
		
		private EvilDruidControl evilDruidControl;
		
		private GamePadController padController;
		
		/// <summary>
		/// A single rightward stroke; matching it either summons or dismisses the familiar.
		/// </summary>
		private List<WGesture.Direction> familiarGesture;
		
		/// <summary>
		/// FamiliarChooser gobs, removed from the game and cleared whenever a familiar is summoned
		/// or dismissed, or on any cursor event without the modifier.
		/// </summary>
		private List<FamiliarChooser> choosers;
		
		/// <summary>
		/// Only defaults are set here; the wand, controllers and life bar are built in Load, and
		/// Load also recomputes mean from DruidInfo.IsPlayer.
		/// </summary>
		public Druid(CursedGame game, DruidInfo info) : base(game, info)
		{
			familiar = null;
			
			mean = false;
			Transcendent = false;
			
			choosers = null;
			timeToNextPoop = 0;
			
			HandPreset = "DemonArm";
			HasHands = true;
			ArmSpacing = .5f;
		}
		
		public override void Load()
		{
			// The EvilDruid preset is set before base.Load runs, so it is already in place during
			// the base load.
			mean = !DruidInfo.IsPlayer;
			
			if(mean) 
				DruidInfo.Preset = "EvilDruid";
			
			base.Load();
			
			shape = new Circle(Vector2.Zero,.5f);
			
			// The wand starts at the druid's location and shares its mean flag. It is added to the
			// game as a separate gob, which Unload removes again.
			WandInfo wandInfo = new WandInfo();
			wand = new Wand (CursedGame,wandInfo);
			wand.WandInfo.Loc = GobInfo.Loc;
			wand.Owner = this;
			wand.Mean = mean;
			CursedGame.AddGob (wand);
			
			hitSound = Cursed.sound.SoundIDs.DruidHit(CursedGame);
			
			// Each controller is added to the game, and this druid is then pushed onto it so that
			// its input reaches control.
			if(DruidInfo.IsPlayer) {
				keyController = new KeyDirectionController();
				CursedGame.AddController(keyController);
				keyController.Push(this);
				
				mouseController = new MouseController(CursedGame.Camera, CursedGame.Window);
				CursedGame.AddController(mouseController);
				mouseController.Push(this);
				
				mouseTrailController = new MouseTrailController(CursedGame.Camera, CursedGame.Window);
				CursedGame.AddController(mouseTrailController);
				mouseTrailController.Push(this);
				
				gestureController = new MouseGestureController(CursedGame.Camera, CursedGame.Window);
				CursedGame.AddController(gestureController);
				gestureController.Push(this);
				
				spaceControl = new SpaceControl();
				CursedGame.AddController(spaceControl);
				spaceControl.Push(this);
				
				evilDruidControl = null;
				
				padController = new GamePadController(CursedGame.Camera, CursedGame.Window);
				CursedGame.AddController(padController);
				padController.Push(this);
				
			} else {
				evilDruidControl = new EvilDruidControl(this);
				CursedGame.AddController(evilDruidControl);
				
				keyController = null;
				mouseController = null;
				mouseTrailController = null;
				gestureController = null;
			}
			
			
			familiarGesture = new List<WGesture.Direction>();
			familiarGesture.Add(WGesture.Direction.Right);
			
			familiar = null;
			
			
			// Resetting to 0 re-enables the automatic summon in Update, even if an earlier
			// dismissal left the value at -1.
			DruidInfo.WhichFamiliar = 0;
			
			mean = !DruidInfo.IsPlayer;
			
			addLifeBar();
		}
		
		public bool Casting {
			get {
				return casting;
			}
		}
		
		public DruidInfo DruidInfo {
			get {
				return (DruidInfo) info;
			}
		}
		
		public Familiar Familiar {
			get {
				return this.familiar;
			}
		}
		
		public override void Update (GameTime gameTime)
		{
			// The familiar is summoned on the first tick with nonzero elapsed time, not during
			// Load, and not again once it is dismissed (WhichFamiliar -1); that summon costs 0.75
			// mana, so mana can go below zero until the clamp at the end.
			if(familiar == null && DruidInfo.WhichFamiliar != -1 && gameTime.ElapsedGameTime.Milliseconds != 0)
			{
				SummonFamiliar(0);
			}
			
			// Regeneration is a rate per second scaled by elapsed milliseconds. With HealthRegen
			// 0.05 and a 16 ms frame, health rises by 0.0008 and is capped at MaxHealth. bar.hit
			// is called on every frame that health is below its maximum.
			if(DruidInfo.CurrentHealth < DruidInfo.MaxHealth) {
				DruidInfo.CurrentHealth =
					Math.Min(DruidInfo.MaxHealth,
							DruidInfo.CurrentHealth
							+ DruidInfo.HealthRegen 
							* gameTime.ElapsedGameTime.Milliseconds/1000f);
				bar.hit();
			}
			
			if(DruidInfo.CurrentMana < DruidInfo.MaxMana && !casting)
			{
				DruidInfo.CurrentMana =
					Math.Min(DruidInfo.MaxMana,
							DruidInfo.CurrentMana
							+ DruidInfo.ManaRegen 
							* gameTime.ElapsedGameTime.Milliseconds/1000f);
			}
			
			// The wand fades with mana: at half of MaxMana its Transparency is 0.5.
			if(wand != null)
				wand.GobInfo.Transparency = DruidInfo.CurrentMana / DruidInfo.MaxMana;
			
			// A familiar more than 10 units away is teleported back. Mana is saved before the
			// teleport and restored after it, so the move costs nothing, but TeleportFamiliar
			// still does nothing when mana is below Const.TeleportCost.
			if(familiar != null && (familiar.MobInfo.Loc - MobInfo.Loc).Length() > 10)
			{
				float mana = DruidInfo.CurrentMana;
				TeleportFamiliar();
				DruidInfo.CurrentMana = mana;
			}
			
			timeToNextPoop -= gameTime.ElapsedGameTime.Milliseconds * .001f;
		
			// The blob lands within ±0.25 units of the druid on each axis. The timer keeps going
			// negative while the druid stands still, so a drop happens as soon as it starts
			// moving.
			if(timeToNextPoop < 0 && MobInfo.Vel != Vector2.Zero)
			{
				LifeBlobInfo lifeBlobInfo = new LifeBlobInfo();
				Vector2 lifeLoc = GobInfo.Loc;
				lifeLoc.X += ((float) Cursed.CursedGame.Random.NextDouble()-.5f)*.5f;
				lifeLoc.Y += ((float) Cursed.CursedGame.Random.NextDouble()-.5f)*.5f;
				
				lifeBlobInfo.Loc = lifeLoc;
				lifeBlobInfo.Decay = Const.DruidPoopDecay;
				lifeBlobInfo.Amount = Const.DruidPoopAmount;
				
				LifeBlob lb = new LifeBlob(CursedGame, lifeBlobInfo);
				lb.Source = this;
				CursedGame.AddGob(lb);
				
				timeToNextPoop = Const.DruidRepoopTime;
			}
			
			// While casting, the druid faces the wand and waves its hands at it. A zero offset
			// skips the turn.
			if(casting)
			{
				Vector2 distance = wand.GobInfo.Loc - GobInfo.Loc;
				if(distance != Vector2.Zero) {
					float theta = (float) Math.Atan2(distance.Y, distance.X);
					MobInfo.Theta = theta;
					WaveHands(theta);
				}
			} else {
				if(MobInfo.Vel.LengthSquared() > 0) {
					WaddleHands();
				}
				else {
					RelaxHands();
				}
			}
			
			DruidInfo.CurrentMana = Math.Max(0, DruidInfo.CurrentMana);
			
			base.Update (gameTime);
		}
		
		/// <summary>
		/// Acts only when Ready and when mana covers Const.LifeSpellMana. The first call of a cast
		/// sets lastSpell to loc. Because blobsPerCast is 1, the only pass (i 0) places the blob at
		/// lastSpell + (loc - lastSpell) * 1 / 1 = loc, plus a random vector scaled by a random
		/// float times .5. A LifeBurst is added at the same spot.
		/// </summary>
		protected void castLife(Vector2 loc)
		{
			if(Ready && DruidInfo.CurrentMana >= Const.LifeSpellMana)
			{
				SoundIDs.LifeCast(CursedGame).play();
				
				if(!casting) {
					casting = true;
					lastSpell = loc;
				}
				
				float blobsPerCast = 1;
				for(int i = 0; i < blobsPerCast; i ++)
				{
					LifeBlobInfo lifeBlobInfo = new LifeBlobInfo();
					lifeBlobInfo.Loc =
						lastSpell
						+ ((loc - lastSpell)*(i+1)/blobsPerCast)
						+ CursedGame.RandomVector2 *
							CursedGame.RandomFloat*.5f;
					lifeBlobInfo.Amount = Const.LifeSpellAmount;
					
					LifeBlob lb = new LifeBlob(CursedGame, lifeBlobInfo);
					lb.Source = this;
					
					CursedGame.AddGob(lb);
					
					LifeBurstInfo lbi = new LifeBurstInfo();
					lbi.Loc = lifeBlobInfo.Loc;
					
					CursedGame.AddGob(new LifeBurst(CursedGame, lbi));
				}
				
				lastSpell = loc;
				
				CoolDown += Const.LifeSpellCoolDown;
				DruidInfo.CurrentMana -= Const.LifeSpellMana;
			}
		}
		
		/// <summary>
		/// Acts only when Ready and when mana covers Const.WoodSpellMana. Each wood gob starts at
		/// the druid and is sent toward a destination spaced evenly from lastSpell to loc, plus
		/// jitter. For example, with 3 pieces the destinations sit at one third, two thirds and the
		/// full way. Each velocity is Const.WoodSpeed toward that destination, added to the druid's
		/// own velocity.
		/// </summary>
		protected void castWood(Vector2 loc)
		{
			if(Ready && DruidInfo.CurrentMana >= Const.WoodSpellMana)
			{
				bool combat = false;
			
				if(!casting) {
					casting = true;
					lastSpell = loc;
				}
				
				if(!combat) {
					SoundIDs.WoodCast(CursedGame).play();
					
					float fill = Const.WoodPerCast;
					for(int i = 0; i < fill; i ++)
					{
						WoodInfo info = new WoodInfo();
						Vector2 destination = lastSpell
							+ ((loc - lastSpell)*(i+1)/fill)
							+ CursedGame.RandomVector2 *
								CursedGame.RandomFloat*.5f;
						info.Loc = GobInfo.Loc;
						Vector2 dif = destination - GobInfo.Loc;
						
						info.Destination = destination;
						dif.Normalize();
						dif = dif * Const.WoodSpeed;
						info.Vel = dif + DruidInfo.Vel;
						
						Wood w = new Wood(this.CursedGame, info);
						w.Source = this;
						
						CursedGame.AddGob(w);	
					}
				}
				
				lastSpell = loc;
				
				CoolDown += Const.WoodSpellCoolDown;
				DruidInfo.CurrentMana -= Const.WoodSpellMana;
			}
		}
		
		/// <summary>
		/// Returns early if a familiar already exists; otherwise it charges Const.SummonCost before
		/// the switch. Type 0 uses the EvilFamiliar preset for an enemy druid. Type 1 triples Drag,
		/// quadruples StrengthFactor, multiplies AttackSpeed by .4, halves LungeRange and scales
		/// the body by 1.5, without the evil preset.
		/// </summary>
		public void SummonFamiliar(int type) {
			if(familiar != null) return;
			DruidInfo.CurrentMana -= Const.SummonCost;
			switch(type) {
				case 0:
					FamiliarInfo famInfo = new FamiliarInfo();
					
					famInfo.Loc = GobInfo.Loc + CursedGame.RandomVector2 * .25f;
					if(mean) famInfo.Preset = "EvilFamiliar";
					
					familiar = (Familiar) famInfo.Create(CursedGame);
					
					familiar.Master = this;
					CursedGame.AddGob(familiar);
				
					DruidInfo.WhichFamiliar = type;
					break;
				
				case 1:
					famInfo = new FamiliarInfo();
					
					famInfo.Drag *= 3;
					famInfo.StrengthFactor *= 4;
					famInfo.AttackSpeed *= .4f;
					famInfo.LungeRange /= 2f;
					
					famInfo.Scale *= 1.5f;
					
					famInfo.Loc = GobInfo.Loc + CursedGame.RandomVector2 * .25f;
					
					familiar = (Familiar) famInfo.Create(CursedGame);
					
					familiar.Master = this;
					CursedGame.AddGob(familiar);
					
					DruidInfo.WhichFamiliar = type;
					break;
			}
			
			
			if(choosers != null)
			{
				foreach(FamiliarChooser chooser in choosers)
					CursedGame.RemoveGob(chooser);
			}
			
			choosers = null;
		}
		
		/// <summary>
		/// Setting WhichFamiliar to -1 stops Update from summoning a new familiar on its own.
		/// </summary>
		public void DismissFamiliar()
		{
			DruidInfo.WhichFamiliar = -1;
			CursedGame.RemoveGob(familiar);
			familiar = null;
			
			if(choosers != null)
			{
				foreach(FamiliarChooser chooser in choosers)
					CursedGame.RemoveGob(chooser);
			}
			
			choosers = null;
		}
		
		/// <summary>
		/// Teleporting is a dismiss followed by a summon of the same type, so the new familiar
		/// appears near the druid. The total cost is TeleportCost plus SummonCost, but only
		/// TeleportCost is checked beforehand.
		/// </summary>
		public void TeleportFamiliar() {
			if(familiar != null) {
				if(DruidInfo.CurrentMana < Const.TeleportCost) return;
				
				DruidInfo.CurrentMana -= Const.TeleportCost;
				
				// Read before DismissFamiliar overwrites it with -1.
				int familiarType = DruidInfo.WhichFamiliar;
				DismissFamiliar();
				SummonFamiliar(familiarType);
			}
		}
		
		public override void control(ControlInfo cInfo)
		{
			//Handle movement
			base.control(cInfo);
			
			// The space control, like gamepad button A below, teleports the familiar.
			if(cInfo is SpaceControlInfo) {
				TeleportFamiliar();
			}
			
			// A trail casts at its newest point: Offensive trails cast life and Defensive trails
			// cast wood, and both are suppressed while the modifier is held. A finished trail ends
			// the casting state.
			if(cInfo is MouseTrailInfo && !CursedGame.Paused) {
				MouseTrailInfo mInfo = (MouseTrailInfo) cInfo;
				if(mInfo.Trail.Count > 0) {
					Vector2 cast = mInfo.Trail[mInfo.Trail.Count - 1];
					if(mInfo.Type == MouseType.Offensive && !mInfo.Modifier)
						castLife(cast);
					if(mInfo.Type == MouseType.Defensive && !mInfo.Modifier)
						castWood(cast);	
				}
				if(mInfo.Finished) casting = false;
			}
			
			// A matching gesture summons a type 0 familiar when Offensive and dismisses the
			// familiar when Defensive.
			if(cInfo is GestureInfo) {
				GestureInfo gInfo = (GestureInfo) cInfo;
				if(gInfo.Gesture.Matches(familiarGesture))
				{
					if(gInfo.Type == MouseType.Offensive)
						SummonFamiliar(0);
					if(gInfo.Type == MouseType.Defensive)
						DismissFamiliar();
				}
			}
				
			// The wand follows the cursor. Clicks cast the same way trails do, and any cursor
			// event without the modifier clears the choosers.
			if(cInfo is MouseCursorInfo && !CursedGame.Paused) {
				MouseCursorInfo mInfo = (MouseCursorInfo) cInfo;
				if(wand != null) {
					wand.GobInfo.Loc = mInfo.Mouse;
					wand.MouseType = mInfo.Type;
				}
				if(mInfo.Clicked && mInfo.Type == MouseType.Offensive && !mInfo.Modifier)
				{
					//Offensive magic
					castLife(mInfo.Mouse);
				}
					
				if(mInfo.Clicked && mInfo.Type == MouseType.Defensive && !mInfo.Modifier)
				{
					//Defensive magic
					castWood(mInfo.Mouse);
				}
					
					if(!mInfo.Modifier && choosers != null) {
						foreach(FamiliarChooser chooser in choosers) {
							CursedGame.RemoveGob(chooser);
						}
						choosers = null;
					}
					
					
			}
			
			if(cInfo is GamePadInfo)
			{
				GamePadInfo gInfo = (GamePadInfo) cInfo;
				
				if(gInfo.A && familiar != null) TeleportFamiliar();
			}
		}
		
		/// <summary>
		/// For the player, the fog's red channel is set to 255 while green and blue are kept. Every
		/// hit adds a blood stain at the druid's location before the base class applies the damage.
		/// </summary>
		public override void takeDamage(float damage, Gob source)
		{
			//Make the screen red if it's the player that got attacked
			if(DruidInfo.IsPlayer)
				CursedGame.FogColor = new Color((byte) 255, CursedGame.FogColor.G, CursedGame.FogColor.B);
			
			BloodStainInfo bloodInfo = new BloodStainInfo();
			bloodInfo.Loc = GobInfo.Loc;
			CursedGame.AddGob(bloodInfo.Create(CursedGame));
			base.takeDamage(damage, source);
		}
		
		/// <summary>
		/// A dying player skips Kob's death. Health is refilled, a new Druid is created from the
		/// same DruidInfo and stored as CursedGame.DruidPlayer, and then the level reloads, or the
		/// main menu opens when final is set.
		/// </summary>
		public override void die()
		{
			bar.hit();
			if(DruidInfo.IsPlayer)
			{
				DruidInfo.CurrentHealth = DruidInfo.MaxHealth;
				CursedGame.DruidPlayer = (Druid) DruidInfo.Create(CursedGame);
				
				if(!CursedGame.final) CursedGame.ReloadLevel();
				else CursedGame.MainMenu();
			}
			else
				base.die();
		}
		
		/// <summary>
		/// Removes every controller field, some of which are null depending on player or enemy
		/// mode. It then removes the wand and the familiar before Kob's Unload removes the life
		/// bar.
		/// </summary>
		public override void Unload()
		{
			CursedGame.RemoveController(keyController);
			CursedGame.RemoveController(mouseController);
			CursedGame.RemoveController(mouseTrailController);
			CursedGame.RemoveController(gestureController);
			CursedGame.RemoveController(evilDruidControl);
			CursedGame.RemoveController(spaceControl);
			CursedGame.RemoveController(padController);
			
			CursedGame.RemoveGob(wand);
			
			DismissFamiliar();
			
			base.Unload();
		}
		
		public Wand Wand {
			get {
				return wand;
			}
		}
	}
}
