/*
 * Stores mobs in a region quadtree for area queries. Add puts each mob into the leaves whose
 * quadrant its bounds intersect, and splits a full leaf into four quadrants. Collect walks only
 * the quadrants that overlap a query box and adds the matching mobs to the caller's pool. A mob
 * that straddles a quadrant edge is stored in every quadrant it touches, so one query can add it
 * more than once unless the pool drops duplicates. Child nodes are created at the first split and
 * re-initialized on later splits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cursed.gob.mob;
using Cursed.gob;
using Cursed.geom;

namespace Cursed.col
{
    //This is a piece of the QuadTree class.
    // It is a node of the tree that is either full or a leaf.
    //You should feel free to change this at will.
    class QTNode
    {
        private Bounds bounds;
        private HashSet<Mob> gobs;
        private bool hasChildren;
        /// <summary>
        /// Quadrants by index: 0 is low X and low Y, 1 is low X and high Y, 2 is high X and low Y,
        /// 3 is high X and high Y. They stay null until the first split.
        /// </summary>
        private QTNode[] childTrees = new QTNode[4];
        /// <summary>
        /// Largest width or height of any mob added while this node was a leaf. A node whose sides
        /// are not both larger than this is never split.
        /// </summary>
        private float maxSize;

        public QTNode()
        {
            gobs = new HashSet<Mob>();
            maxSize = 0;
            hasChildren = false;
        }

        /// <summary>
        /// Readies a node for a new region by dropping its mobs, its leaf state and its size
        /// record.
        /// </summary>
        public void Initialize(Bounds bounds)
        {
            gobs.Clear();
            hasChildren = false;
            maxSize = 0;
            this.bounds = bounds;
        }

        public void Clear()
        {
            gobs.Clear();
            for (int i = 0; i < 4; ++i)
                if (childTrees[i] != null)
                    childTrees[i].Clear();
        }

        public void Add(Mob gob)
        {
            if (!hasChildren)
            {
                maxSize = Math.Max(maxSize, gob.Bounds.Width);
                maxSize = Math.Max(maxSize, gob.Bounds.Height);
                // Splits only when the leaf already holds Const.MaxQTChildren mobs before this
                // one, so the leaf keeps that many and the next Add splits it. Example: bounds
                // 0..10 by 0..10 split at center (5,5) into four 5 by 5 quadrants.
                if (gobs.Count == Const.MaxQTChildren && bounds.Width > maxSize && bounds.Height > maxSize)
                {
                    hasChildren = true;
                    float x = bounds.Center.X;
                    float y = bounds.Center.Y;
                    if (childTrees[0] == null)
                    {
                        childTrees[0] = new QTNode();
                        childTrees[1] = new QTNode();
                        childTrees[2] = new QTNode();
                        childTrees[3] = new QTNode();
                    }
                    childTrees[0].Initialize(new Bounds(bounds.MinX, bounds.MinY, x, y));
                    childTrees[1].Initialize(new Bounds(bounds.MinX, y, x, bounds.MaxY));
                    childTrees[2].Initialize(new Bounds(x, bounds.MinY, bounds.MaxX, y));
                    childTrees[3].Initialize(new Bounds(x, y, bounds.MaxX, bounds.MaxY));
                    // Moves the existing mobs into the quadrants. Once hasChildren is set, Collect
                    // reads only the children and no longer reads this node's own set.
                    foreach (Mob stored in gobs)
                        addSub(stored);
                    addSub(gob);
                }
                else
                {
                    gobs.Add(gob);
                }
            }
            else
            {
                addSub(gob);
            }
        }

        private void addSub(Mob gob)
        {
            Bounds gobBounds = gob.Bounds;
            foreach (QTNode child in childTrees)
                if (child.bounds.Intersects(gobBounds))
                    child.Add(gob);
        }

        /// <summary>
        /// A leaf tests each stored mob against the query box. An inner node recurses only into
        /// children whose region overlaps the box.
        /// </summary>
        public void Collect(ICollection<Mob> pool, Bounds bounds)
        {
            if (!hasChildren)
            {
                foreach (Mob gob in gobs)
                    if (bounds.Intersects(gob.Bounds))
                        pool.Add(gob);
            }
            else
            {
                foreach (QTNode node in childTrees)
                    if (node.bounds.Intersects(bounds))
                        node.Collect(pool, bounds);
            }
        }

        /// <summary>
        /// Walks the tree in the same way as the Mob overload, for callers that collect into a pool
        /// of Gob.
        /// </summary>
        public void Collect(ICollection<Gob> pool, Bounds bounds)
        {
            if (!hasChildren)
            {
                foreach (Mob gob in gobs)
                    if (bounds.Intersects(gob.Bounds))
                        pool.Add(gob);
            }
            else
            {
                foreach (QTNode node in childTrees)
                    if (node.bounds.Intersects(bounds))
                        node.Collect(pool, bounds);
            }
        }
    }
}
