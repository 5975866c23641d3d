/*
 * Steers a familiar each frame by sending a DirectionControlInfo to its target. With no goal, it
 * makes the nearest visible demon whose energy is above -1 its goal. If no such demon is seen, it
 * heads for the amount-weighted centre of visible life blobs and turns a quarter turn when close
 * to a druid. With a goal, it heads straight at it, and drops the goal once the goal is out of
 * sight or its energy is -1 or below.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.gob.mob.ai;
using Cursed.gob.mob.kob;
using Cursed.gob;

namespace Cursed.input.ai
{
    class LifeSeeker : Controller
    {
        Familiar fmr;

        public LifeSeeker(Familiar fmr)
        {
            this.fmr = fmr;
        }

        public override void act(GameTime time)
        {
            DirectionControlInfo action = new DirectionControlInfo();
            action.Direction = Vector2.Zero;
            if (fmr.Goal == null)
            {
                Mob closestDemon = null;
                // -1 marks that no candidate has been found yet, since real squared distances are
                // never negative.
                float closestDemonLenSq = -1;
                foreach (Mob thing in fmr.SeenMobs)
                {
                    if (thing is Demon && (object)thing != (object)fmr
                        && (thing as Demon).DemonInfo.Energy > -1)
                    {
                        // Squared length is enough for comparing distances and avoids a square
                        // root.
                        float lenSq = ((thing as Demon).Loc - fmr.Loc).LengthSquared();
                        if (closestDemonLenSq == -1 || lenSq < closestDemonLenSq)
                        {
                            closestDemonLenSq = lenSq;
                            closestDemon = thing;
                        }
                    }
                }
                if (closestDemon != null)
                {
                    action.Direction = closestDemon.Loc - fmr.Loc;
                    fmr.Goal = closestDemon as Demon;
                    action.Direction.Normalize();
                }
                else
                {
                    // Computes the weighted centroid. Example: blobs at (0,0) with amount 1 and
                    // (4,0) with amount 3 give (0*1 + 4*3) / 4 = (3,0).
                    float totalAmount = 0;

                    Vector2 blobSum = Vector2.Zero;
                    foreach (Mob mob in fmr.SeenMobs)
                    {
                        if (mob is LifeBlob)
                        {
                            blobSum += mob.Loc * (mob as LifeBlob).LifeInfo.Amount;
                            totalAmount += (mob as LifeBlob).LifeInfo.Amount;
                        }
                            
                    }

                    // Skipped when no blob is seen or the amounts sum to 0, which also avoids
                    // dividing by zero; the direction then stays zero.
                    if (totalAmount > 0)
                    {
                        blobSum /= totalAmount;
                        action.Direction = blobSum - fmr.Loc;
                        action.Direction.Normalize();
                        foreach (Gob mob in fmr.SeenMobs)
                        {
                            if (mob is Druid)
                            {
                                Vector2 diffVector = mob.GobInfo.Loc - fmr.Loc;
                                // The distance is compared against a share of the sum of scales.
                                if (diffVector.Length() < 0.8 *
                                    ((mob as Druid).DruidInfo.Scale + fmr.FamiliarInfo.Scale))
                                {
                                    //Change direction
                                    
                                    float x = action.Direction.X;
                                    // Swapping the components and negating one turns the direction
                                    // a quarter turn, so (1, 0) becomes (0, -1). With several
                                    // close druids, the turn is applied once per druid.
                                    float y = action.Direction.Y;
                                    action.Direction = new Vector2(y, -x);
                                    action.Direction.Normalize();
                                }
                            }
                        }
                    }
                    if (Target != null)
                    {
                        Target.control(action);
                    }
                }
            }
            else if (!fmr.SeenMobs.Contains(fmr.Goal)
                    || fmr.Goal.DemonInfo.Energy <= -1)
            {
                // Clearing the goal lets the next call search again; this frame sends a zero
                // direction.
                fmr.Goal = null;
            }
            else
            {
                action.Direction = fmr.Goal.Loc - fmr.Loc;
                action.Direction.Normalize();
            }
            if (Target != null)
            {
                Target.control(action);
            }
        }

        public override void cleanup()
        {
            
        }
    }
}
