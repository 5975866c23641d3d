/*
 * Spawn tile that creates demons.
 */
using Cursed.gob.mob.kob;

namespace Cursed.gob.tile
{
    public class DemonSpawn : Spawn
    {
        public DemonSpawn(CursedGame game, DemonSpawnInfo info)
            : base(game, info)
        {

        }

        /// <summary>
        /// Builds a new Demon at this spawn's location and adds it to the game.
        /// </summary>
        protected override void spawnCreature()
        {
            var newMobInfo = new DemonInfo();
            newMobInfo.Loc = GobInfo.Loc;
            Demon newMob = new Demon(CursedGame, newMobInfo);
            CursedGame.AddGob(newMob);
        }
    }
}
