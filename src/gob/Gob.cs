/*
 * Base game object that ties a shared info record to its render list, collision shape, contact set
 * and list of visible mobs. Load attaches a render preset. Draw sends each render pair through a
 * single render shared by the game, so consecutive draws reuse one Begin/End batch. Update counts
 * down the cooldown and periodically rescans for visible mobs. Touch and Untouch are called from
 * outside to keep the set of gobs in contact, which Unload uses to detach this gob from its
 * partners, and PostUpdate clears the per-frame trigger flag.
 */
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework;
using Cursed.ui;
using Cursed.input;
using Cursed.gob.mob;
using Cursed.input.ai;
using Cursed.view.renders;
using Cursed.geom;
using Cursed.col;
using Cursed.view;

namespace Cursed.gob {
    public class Gob : DrawableGameComponent {
        protected Object collisionInfo;
        protected GobInfo info;
        protected List<RenderPair> renders;
        protected RenderInfo renderInfo;
        private bool transcendent;
        private bool transient;
        private bool inert;
        private bool isEffect;
        private bool loaded;
        private bool active;
        private float depthSpan;

        /// <summary>
        /// One FindMe per combination of size class (1 or 2), flying and wet; all are built once in
        /// the constructor and handed out by the FindMe method.
        /// </summary>
        private FindMe findMe, findMe2, findMeFlying, findMe2Flying;
        private FindMe findMeWet, findMe2Wet, findMeFlyingWet, findMe2FlyingWet;
        protected IShape shape;
        protected HashSet<Gob> touchedGobs;
        private HashSet<Mob> seenMobs, unseenMobs;
        /// <summary>
        /// Seconds until the next visibility rescan; it starts at 0, so the first Update with a
        /// positive view range scans at once.
        /// </summary>
        private float timeToNextScan = 0.0f;

        protected float coolDown;

        public Gob(Microsoft.Xna.Framework.Game game, GobInfo info) : base(game) {
            collisionInfo = null;
            this.info = info;
            renders = new List<RenderPair>();
            touchedGobs = new HashSet<Gob>();
            seenMobs = new HashSet<Mob>();
            unseenMobs = new HashSet<Mob>();
            transcendent = true;
            transient = false;
            inert = false;
            isEffect = false;
            coolDown = 0.0f;
            loaded = false;
            active = true;
            depthSpan = 0.0f;
            findMe = new FindMe(this, 1, false, false); 
            findMe2 = new FindMe(this, 2, false, false); 
            findMeFlying = new FindMe(this, 1, true, false); 
            findMe2Flying = new FindMe(this, 2, true, false); 
            findMeWet = new FindMe(this, 1, false, true); 
            findMe2Wet = new FindMe(this, 2, false, true); 
            findMeFlyingWet = new FindMe(this, 1, true, true);
            findMe2FlyingWet = new FindMe(this, 2, true, true);
        }

        /// <summary>
        /// Chooses by the asking mob's Aquaphobic and Flying flags and whether its Scale is below
        /// 1. The eight branches cover every combination, so null comes back only when Scale is NaN
        /// and both comparisons fail.
        /// </summary>
        public FindMe FindMe(Mob you) {
            if(!you.MobInfo.Aquaphobic && you.MobInfo.Flying
            && you.MobInfo.Scale < 1.0f)
                return findMeFlying;
            else if(!you.MobInfo.Aquaphobic && !you.MobInfo.Flying
            && you.MobInfo.Scale < 1.0f)
                return findMe;
            else if(!you.MobInfo.Aquaphobic && you.MobInfo.Flying
            && you.MobInfo.Scale >= 1.0f)
                return findMe2Flying;
            else if(!you.MobInfo.Aquaphobic && !you.MobInfo.Flying
            && you.MobInfo.Scale >= 1.0f)
                return findMe2;
            else if(you.MobInfo.Aquaphobic && you.MobInfo.Flying
            && you.MobInfo.Scale < 1.0f)
                return findMeFlyingWet;
            else if(you.MobInfo.Aquaphobic && !you.MobInfo.Flying
            && you.MobInfo.Scale < 1.0f)
                return findMeWet;
            else if(you.MobInfo.Aquaphobic && you.MobInfo.Flying
            && you.MobInfo.Scale >= 1.0f)
                return findMe2FlyingWet;
            else if(you.MobInfo.Aquaphobic && !you.MobInfo.Flying
            && you.MobInfo.Scale >= 1.0f)
                return findMe2Wet;
            else
                return null;
        }

        public float DepthSpan {
            get { return depthSpan; }
            set { depthSpan = value; }
        }

        public bool Loaded {
            get { return loaded; }
            set { loaded = value; }
        }

        public bool Active {
            get { return active; }
            set { active = value; }
        }

        public virtual void Load() {
            // An empty preset means the gob has no render of its own, and renderInfo stays unset.
            if(GobInfo.Preset != "") {
                renderInfo = RenderPresets.GetPreset(GobInfo.Preset);
                addRender(renderInfo.Render, renderInfo);
            }
        }

        /// <summary>
        /// A gob without a shape, on either side, never touches anything.
        /// </summary>
        public virtual bool touches(Gob other) {
            if(Shape == null || other.Shape == null)
                return false;
            return Shape.intersects(other.Shape);
        }

        public virtual bool CanTouch(Gob other) {
            return true;
        }

        public void Touch(Gob gob) {
            touchedGobs.Add(gob);
        }

        public void Untouch(Gob gob) {
            touchedGobs.Remove(gob);
        }

        public void clearTouch() {
            touchedGobs.Clear();
        }

        protected virtual void updateSeenMobs() {
            seenMobs.Clear();
            unseenMobs.Clear();
            // A coarse box twice the view range on each side is searched first, then trimmed below
            // to a circle of that radius.
            Bounds viewSearchBounds =
            new Bounds(GobInfo.Loc, GobInfo.ViewRange * 2.0f,
            GobInfo.ViewRange * 2.0f);
            CursedGame.CollectMobsInBounds(viewSearchBounds, seenMobs);
            float maxDistSquared = GobInfo.ViewRange * GobInfo.ViewRange;
            float distSquared;
            foreach(Mob mob in seenMobs) {
                distSquared = (mob.GobInfo.Loc-GobInfo.Loc).LengthSquared();
                // Removal is deferred to a second loop because a HashSet cannot be changed while
                // it is being enumerated; the gob itself is also dropped.
                if(mob == this || distSquared > maxDistSquared) {
                    unseenMobs.Add(mob);
                }
            }
            foreach(Mob mob in unseenMobs) {
                seenMobs.Remove(mob);
            }
            // The next scan lands at a random point up to RescanTime away, so gobs sharing the
            // interval spread their scans over different frames.
            timeToNextScan = Const.RescanTime * (float)CursedGame.Random.NextDouble();
        }

        public HashSet<Mob> SeenMobs {
            get { return seenMobs; }
        }

        public virtual void Unload() {
            // Each partner forgets this gob; this gob's own touched set is left as is.
            foreach(Gob gob in TouchedGobs) {
                gob.Untouch(this);
            }
            renders.Clear();
        }

        public override void Draw(GameTime gameTime) {
            foreach(RenderPair rp in renders) {
                // LastRender is shared by all gobs. A render is only ended, and a new one begun,
                // when it differs from the one still open. A run of draws through the same render
                // therefore stays inside one Begin/End pair, and the last render drawn is left
                // open for the next draw to close.
                if(CursedGame.LastRender != rp.render) {
                    if(CursedGame.LastRender != null)
                        CursedGame.LastRender.End();
                    CursedGame.LastRender = rp.render;
                    CursedGame.LastRender.Begin(rp.info);
                }
                rp.render.Draw(gameTime, rp.info);
            }
            base.Draw(gameTime);
        }

        public virtual void PreUpdate() {
        }

        public override void Update(GameTime gameTime) {
            // Cooldown is clamped at zero so that Ready becomes true; timeToNextScan may go
            // negative until a scan resets it.
            coolDown -= gameTime.ElapsedGameTime.Milliseconds*0.001f;
            timeToNextScan -= gameTime.ElapsedGameTime.Milliseconds*0.001f;
            if(coolDown < 0.0f)
                coolDown = 0.0f;
            // A gob with no positive view range never scans, and SeenMobs keeps whatever it last
            // held.
            if(GobInfo.ViewRange > 0 && timeToNextScan <= 0.0f) {
                updateSeenMobs();
            }
            base.Update(gameTime);
        }

        public virtual void PostUpdate() {
            // Triggered lasts for only a single update pass.
            GobInfo.Triggered = false;
        }

        public float CoolDown {
            get { return coolDown; }
            set { coolDown = value; }
        }

        public bool Ready {
            get { return coolDown <= 0.0f; }
        }

        protected void addRender(Render render, RenderInfo info) {
            renders.Add(new RenderPair(render, info));
        }

        protected void clearRenders() {
            renders.Clear();
        }

        public ICollection<Gob> TouchedGobs {
            get { return touchedGobs; }
        }

        public CursedGame CursedGame {
            get { return (CursedGame)Game; }
        }

        public IShape Shape {
            get { return shape; }
        }

        public virtual bool Transcendent {
            get { return transcendent; }
            set {
                // On an actual change, each Box2D contact is flagged for filtering so the physics
                // step re-checks whether this pair should still collide; a null collision info
                // skips this.
                if(transcendent != value) {
                    B2DCollisionInfo b2dci = (B2DCollisionInfo)CollisionInfo;
                    if(b2dci != null) {
                        foreach(Box2D.XNA.Contact contact in b2dci.contacts) {
                            contact.FlagForFiltering();
                        }
                    }
                }
                transcendent = value;
            }
        }

        public bool Transient {
            get { return transient; }
            set { transient = value; }
        }

        public bool Inert {
            get { return inert; }
            set { inert = value; }
        }

        public bool IsEffect {
            get { return isEffect; }
            set { isEffect = value; }
        }

        public virtual Bounds Bounds {
            get {
                if(Shape == null)
                    return Bounds.Nothing;
                return Shape.Bounds;
            }
        }

        public Object CollisionInfo {
            get { return collisionInfo; }
            set { collisionInfo = value; }
        }

        public GobInfo GobInfo {
            get { return info; }
        }

    }
}
