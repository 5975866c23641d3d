/*
 * Holds a demon spawn's grid position; Create builds the matching DemonSpawn.
 */
namespace Cursed.gob.tile
{
    public class DemonSpawnInfo : SpawnInfo
    {
        public DemonSpawnInfo(int x, int y) : base(x, y)
        {

        }

        public override Gob Create(CursedGame game)
        {
            return new DemonSpawn(game, this);
        }
    }
}
