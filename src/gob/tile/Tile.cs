/*
 * Grid tiles: a Tile is an inert game object placed at its integer cell, given a unit square shape
 * on Load and re-placed on every Update; the entrance and the exit info build on it.
 */
using Microsoft.Xna.Framework;
using Cursed.gob.mob;
using Cursed.view.renders;
using Cursed.geom;

namespace Cursed.gob.tile {
    public class Tile : Gob {
        public Tile(CursedGame game, TileInfo info) : base(game, info) {
            Inert = true;
            // The location comes straight from the grid coordinates, so tile (3, 4) sits at (3,
            // 4).
            GobInfo.Loc = new Vector2(info.X, info.Y);
        }
        public override void Load() {
            base.Load();
            shape = new Rect(Vector2.Zero, 1, 1);
        }
        public override void Update(GameTime gameTime) {
            // Position is reapplied every frame, so changing GobInfo.Loc moves both the shape and
            // the render.
            updateTransform();
            updateRenderTransform(renderInfo);
            base.Update(gameTime);
        }
        protected void updateTransform() {
            if(shape != null)
                shape.setTransform(GobInfo.Loc, 0, 1);
        }
        protected void updateRenderTransform(RenderInfo rInfo) {
            if(rInfo != null) {
                rInfo.Transform = Matrix.CreateTranslation(GobInfo.Loc3);
                // Sprite renders rebuild their vertices after the transform changes.
                if(rInfo is SpriteRenderInfo)
                    ((SpriteRenderInfo)rInfo).SetVertices();
            }
        }
        public int X {
            get { return TileInfo.X; }
        }
        public int Y {
            get { return TileInfo.Y; }
        }
        public TileInfo TileInfo {
            get { return (TileInfo)info; }
        }
    }

    public class Entrance : Tile {
        public Entrance(CursedGame game, EntranceInfo info)
            : base(game, info) {
            Transcendent = true;
            Transient = false;
            Inert = true;
        }
        public override void Load() {
            base.Load();
            // Loading an entrance switches the game's music to the track its info names.
            CursedGame.Music = EntranceInfo.Music;
        }
        public EntranceInfo EntranceInfo {
            get { return (EntranceInfo)info; }
        }
    }

    public class ExitInfo : TileInfo {
        private string level;

        public ExitInfo(int x, int y) : base(x, y) {
            level = "";
            Preset = "Portal";
            Depth = Const.ExitDepth;
        }

        public override Gob Create(CursedGame game) {
            return new Exit(game, this);
        }

        public string Level {
            get { return level; }
            set { level = value; }
        }
    }
}
