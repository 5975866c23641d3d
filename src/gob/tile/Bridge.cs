/*
 * Defines a bridge ground tile that BridgeInfo.Create builds at bridge depth and that the
 * constructor flags Transcendent and Inert.
 */
using Cursed.geom;
using Microsoft.Xna.Framework;

namespace Cursed.gob.tile
{
    public class BridgeInfo : GroundInfo
    {
        /// <summary>
        /// x and y pass unchanged to GroundInfo; only the depth differs from plain ground.
        /// </summary>
        public BridgeInfo(int x, int y) : base(x, y)
        {
            Depth = Const.BridgeDepth;
            
        }

        public override Gob Create(CursedGame game)
        {
            return new Bridge(game, this);
        }
    }

    public class Bridge : Ground
    {
        public Bridge(CursedGame game, BridgeInfo info)
            : base(game, info)
        {
            Transcendent = true;
            Inert = true;
        }        

        public BridgeInfo BridgeInfo { get { return (BridgeInfo)info; } }
    }
}
