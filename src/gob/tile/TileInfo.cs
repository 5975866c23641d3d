/*
 * Info records for grid tiles, keeping the integer cell and the vector location in step.
 */
using Microsoft.Xna.Framework;
using Cursed.gob;

namespace Cursed.gob.tile {
    public class TileInfo : GobInfo {
        private int x, y;

        public TileInfo(int x, int y) {
            this.x = x;
            this.y = y;
            Loc = new Vector2(x,y);
        }

        public int X {
            get { return x; }
            // Either setter rebuilds Loc from both coordinates, so setting X to 5 while Y is 2
            // gives (5, 2).
            set { x = value; Loc = new Vector2(x,y); }
        }

        public int Y {
            get { return y; }
            set { y = value; Loc = new Vector2(x,y); }
        }
    }
    
    public class EntranceInfo : TileInfo {
        /// <summary>
        /// Entrances play this track unless Music is set.
        /// </summary>
        private string music = "improv2";
        public EntranceInfo(int x, int y) : base(x, y) {
            Depth = Const.EntranceDepth;
        }
        public override Gob Create(CursedGame game) {
            return new Entrance(game, this);
        }
        public string Music {
            get { return music; }
            set { music = value; }
        }
    }
}
