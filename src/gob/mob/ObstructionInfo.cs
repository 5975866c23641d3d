/*
 * Defines a stuck obstruction mob drawn at depth -5. The info's Create builds an Obstruction,
 * which clears its Transcendent, Inert, Transient and IsEffect flags. It also assigns a circle
 * shape of radius 0.5 at the origin before base.Load runs.
 */
namespace Cursed.gob.mob
{
    public class ObstructionInfo : MobInfo
    {
        public ObstructionInfo()
        {
            Stuck = true;
            Depth = -5f;
        }

        public override Gob Create(CursedGame game)
        {
            return new Obstruction(game, this);
        }
    }

    public class Obstruction : Mob
    {
        public Obstruction(CursedGame game, ObstructionInfo info)
            : base(game, info)
        {
            Transcendent = false;
            Inert = false;
            Transient = false;
            IsEffect = false;
        }

        public override void Load()
        {
            shape = new Cursed.geom.Circle(Microsoft.Xna.Framework.Vector2.Zero, 0.5f);
            base.Load();
        }
    }
}
