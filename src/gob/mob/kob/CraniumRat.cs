/*
 * A demon that pools sight with its kind: before the base update it takes in everything seen by
 * each cranium rat it sees, so knowledge spreads one link per update.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Cursed.input;
using Cursed.view;

namespace Cursed.gob.mob.kob
{
    public class CraniumRat : Demon
    {

        public CraniumRat(CursedGame game, CraniumRatInfo info) : base(game, info)
        {
           
        }

       

        public override void Update(GameTime gameTime)
        {


            // Gathered in a separate set because SeenMobs is being enumerated in the loop.
            HashSet<Mob> add = new HashSet<Mob>();

            foreach (Mob mob in SeenMobs)
            {

                if (mob is CraniumRat)
                {
                    add.UnionWith(mob.SeenMobs);
                }

            }

            SeenMobs.UnionWith(add);


            

            base.Update(gameTime);
        }

    }



}
