/*
 * AI controller for a familiar. On each act call it picks the most valuable gob it can see and
 * touch, steers toward it, lunges when the target is near the edge of its lunge range, and bites
 * what it touches. A life blob from its own master is worth its Amount, and a creature is worth
 * its Energy times 200. The master's living last attacker overrides that choice. When the master
 * is touching the chosen target, the familiar steers at about 45 degrees off the path toward the
 * master.
 */
using Cursed.gob;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Microsoft.Xna.Framework;
namespace Cursed.input.ai
{
	public class GreedyFamiliarControl : Controller
	{
		Familiar familiar;
		
		public GreedyFamiliarControl(Familiar familiar)
		{
			this.familiar = familiar;
			// The familiar is pushed as this controller's target, so the direction, lunge and
			// attack infos go to it.
			Push(familiar);
		}
		
		public override void act(GameTime time)
		{
			float bestValue = 0;
			Gob bestTarget = null;
			
			int bitings = 0;
			Vector2 biting = Vector2.Zero;
			
			foreach(Gob gob in familiar.SeenMobs)
			{
				if(!familiar.CanTouch(gob)) continue;
				
				float current = 0.0f;
				
				// Life blobs count only from the familiar's master, and a negative Amount scores
				// 0.
				if(!(bestTarget is Demon && ((Kob)bestTarget).KobInfo.Energy > -1f) && gob is LifeBlob)
				{
					LifeBlob life = (LifeBlob) gob;
					if(life.Source != familiar.Master) continue;
					current += life.LifeBlobInfo.Amount;
					if(life.LifeBlobInfo.Amount < 0) current = 0;
				}
				else if(gob is Kob)
				{
					Kob kob = (Kob) gob;
					// Creatures at or below -1 Energy are skipped. For example, Energy .5 scores
					// 100, which beats any blob with an Amount below 100.
					if(kob.KobInfo.Energy <= -1f) continue;
					current += kob.KobInfo.Energy * 200;
					
					if(current > 0) 
						if(familiar.TouchedGobs.Contains(kob))
					{
						bitings ++;
						if(biting != Vector2.Zero)
							biting = kob.GobInfo.Loc - familiar.GobInfo.Loc;
					}
				}
				else current = 0;
				
				// A tie keeps the earlier gob, and a score of 0 or less is never chosen.
				if(current > bestValue){
					bestValue = current;
					bestTarget = gob;
				}
			}
			
			Vector2 direction = Vector2.Zero;
			
			bool masterTouchesTarget = 
					familiar.Master != null && familiar.Master.TouchedGobs.Contains(bestTarget);
			
			// A living last attacker of the master overrides the greedy choice; this runs after
			// masterTouchesTarget is computed, so masterTouchesTarget still refers to the greedy pick.
			if(familiar.Master != null && familiar.Master.LastAttacker != null)
			{
				if(familiar.Master.LastAttacker is Kob)
				{
					if(((Kob) familiar.Master.LastAttacker).KobInfo.Energy > 0)
					{
						bestTarget = familiar.Master.LastAttacker;
					}
				}
			}
			
			if(bestTarget != null)
			{
				// The heading comes from the target's FindMe within the familiar's ViewRange. When
				// the master is touching the target, it comes from the master instead.
				FindMe findMe = bestTarget.FindMe(familiar);
				
				if(masterTouchesTarget) findMe = familiar.Master.FindMe(familiar);
				
				direction = findMe.From(familiar.GobInfo.Loc, familiar.GobInfo.ViewRange);
				if(direction != Vector2.Zero) direction.Normalize();
				
				// The step shrinks near the target: at distance .6 the unit direction is scaled to
				// .6, and below .25 it becomes zero, so the familiar stops.
				float distance = (familiar.GobInfo.Loc - bestTarget.GobInfo.Loc).Length();
				if(distance < 1)
					direction *= distance;
				if(distance < .25f)
					direction *= 0;
			}
			
			if(bestTarget is Kob && familiar.TouchedGobs.Contains(bestTarget))
			{
				biting = bestTarget.GobInfo.Loc - familiar.GobInfo.Loc;
			}
			
			// Estimates the gap between the two bodies by taking half of each scale off the
			// distance between centres, using .5 for a target that is not a Mob. For example,
			// centres 2 apart with scales 1 and 1 leave a gap of 1.
			float edgeGap = 0;
			if(bestTarget != null)
				edgeGap = (bestTarget.GobInfo.Loc - familiar.GobInfo.Loc).Length();
			
			if(bestTarget is Mob) {
				edgeGap -= ((Mob)bestTarget).MobInfo.Scale * .5f;
			} else {
				edgeGap -= .5f;
			}
			
			edgeGap -= familiar.MobInfo.Scale * .5f;
			
			if(Target != null)
			{
				DirectionControlInfo dirInfo = new DirectionControlInfo();
				dirInfo.Direction = Vector2.Zero;
				
				// A lunge fires only when the master is not on the target and the range lies
				// within the last unit before LungeRange, for example between 2 and 3 for
				// LungeRange 3. The heading is then pointed straight at the target.
				if(!masterTouchesTarget && bestTarget is Kob) {
					float range = (bestTarget.GobInfo.Loc - familiar.GobInfo.Loc).Length();
					if(range > familiar.DemonInfo.LungeRange - 1 
					   && range < familiar.DemonInfo.LungeRange) {
						Target.control(new LungeInfo());
						
						Vector2 endPoint = bestTarget.GobInfo.Loc - familiar.GobInfo.Loc;
						endPoint.Normalize();
						dirInfo.Direction = endPoint;
					}
				}
				
				// With an edge gap under 1 the heading is rotated by 45 degrees plus .2 radians,
				// and with a gap under 2 by 45 degrees. Otherwise a direction already set by a
				// lunge is kept.
				if(masterTouchesTarget && edgeGap < 1) {
 						dirInfo.Direction = Vector2.Transform(direction, Matrix.CreateRotationZ(MathHelper.PiOver4 + .2f));
					} else if(masterTouchesTarget && edgeGap < 2) {
						dirInfo.Direction = Vector2.Transform(direction, Matrix.CreateRotationZ(MathHelper.PiOver4));
				} else if (dirInfo.Direction == Vector2.Zero)
				{
					dirInfo.Direction = direction;
				}
				
				Target.control(dirInfo);
			}
			
			// Any bite sends a basic attack along the steering direction. With SpinAttack and two
			// or more touched creatures, the attack becomes a spin.
			if(bitings > 0)
			{
				BasicAttackInfo attackInfo = new BasicAttackInfo();
				attackInfo.Direction = direction;
				if(familiar.DemonInfo.SpinAttack && bitings > 1)
					attackInfo.Type = BasicAttackInfo.ATTACKTYPE.SPIN;
				if(Target != null) {
					Target.control(attackInfo);
				}
			}
		}
		
		public override void cleanup()
		{
		}
	}
}
