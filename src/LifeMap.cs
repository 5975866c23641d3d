/*
 * Keeps a grid of life density over the camera's view and rebuilds it a ninth at a time.
 * UpdateDensities sets the bounds to the camera view, sorts the mobs in view by type and
 * recomputes only the cells whose row and column match the current phase. Each of those cells sums
 * a base value with contributions from crystals, kobs, life blobs and wands. The indexers read
 * cells back squeezed into 0 to 1. The world-position indexer uses the bounds stored by the last
 * update, so it finds matching cells only after UpdateDensities has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Cursed.geom;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;

namespace Cursed
{
    public class LifeMap
    {
        private CursedGame game;
        private float[,] densities;
        private int rows = Const.LifeMapRows;
        private int cols = Const.LifeMapCols;
        private Bounds bounds;
        private const float F = 1f;
        private const float oneOverB = .8f;
        private const int ExpTableSize = 10000;
        /// <summary>
        /// Holds exp(-0.1 i) for i from 0 to 9999, filled once in the constructor.
        /// </summary>
        private float[] expLookup;
        private int tick;
        /// <summary>
        /// The extremes are taken over every cell after each update, including cells not refreshed
        /// this tick. Both start at 0, so min never rises above 0 and max never falls below 0.
        /// </summary>
        private float maxDensity;
        private float minDensity;
        /// <summary>
        /// When set, each recomputed cell starts from F instead of .1.
        /// </summary>
        public static bool allGreen = false;
		
		public LifeMap(CursedGame game) {
			this.game = game;
			densities = new float[rows, cols];
			// Unit-square bounds stay in place until the first UpdateDensities replaces them with
			// the camera view.
			bounds = new Bounds(0f, 0f, 1f, 1f);
            expLookup = new float[ExpTableSize];
            for (int i = 0; i < ExpTableSize; ++i)
            {
                expLookup[i] = (float)Math.Exp(-.1f * i);
            }
            tick = 0;
		}

        private float exp(float f)
        {
            // Scales f by -10 before truncating, so f is looked up cut to tenths. For
            // f = -2.75, i = 27, which gives exp(-2.7). Values out of range use Math.Exp.
            int i = (int)(f * -10);
            if (i < 0 || i >= ExpTableSize)
            {
                return (float)Math.Exp(f);
            }
            return expLookup[i];
        }
		
		private float falloff(Vector2 p1, Vector2 p2) {
			// Gaussian of distance: F times exp(-0.8 times the squared distance). This is 1 at the
			// same point; at distance 1 the argument is -0.8, the table index is 8, and the result
			// is about 0.45.
			return F * exp((p1 - p2).LengthSquared() * -oneOverB);
		}

		/// <summary>
		/// Maps a world position to its cell, counting from MaxX and MaxY as the cells are filled;
		/// positions outside the bounds give out-of-range cells, which read as 0.
		/// </summary>
		public float this[Vector2 loc] {
			get {
                float x = (bounds.MaxX - loc.X) / bounds.Width;
                float y = (bounds.MaxY - loc.Y) / bounds.Height;
                // Example: a point at MaxX gives x 0 and column 0, and a point at MinX gives
                // column cols - 1, matching the mirrored cell placement in UpdateDensities.
                int row = (int)(y * (rows - 1));
                int col = (int)(x * (cols - 1));
				return this[row, col];
			}
		}
		
		public int Rows {
			get {
				return rows;
			}
		}
		
		public int Cols {
			get {
				return cols;
			}
		}

        public Point GetScreenPoint(int row, int col)
        {
            // Scales row and column by the bounds size over the cell count and truncates: with a
            // width of 20 and 40 columns, column 10 gives x 5.
            int x = (int)(col * bounds.Width / cols);
            int y = (int)(row * bounds.Height / rows);
            return new Point(x, y);
        }
		
		public float this[int row, int col] {
			get {
				// Out-of-range cells return 0 directly, without the midpoint step, so they read
				// the same as a fully negative cell.
				if (row < 0 || row >= rows) return 0;
				if (col < 0 || col >= cols) return 0;
                
                float f = densities[row, col];
                if (f > 0)
                {
                    f /= F;
                    f = Math.Min(1, f);
                }
                else
                {
                    f /= F;
                    f = Math.Max(-1, f);
                }
                // A density clamped to -1..1 maps linearly onto 0..1. The base .1 reads 0.55, and
                // a density of -2 clamps to -1 and reads 0.
                f *= .5f;
                f += .5f;
				return f;
			}
		}

        public void UpdateDensities()
        {
            // rOff cycles every tick and cOff every third tick, so any nine consecutive ticks
            // cover all nine offset pairs and each cell is refreshed once per nine updates. Cells
            // outside the current phase keep values computed under older bounds.
            tick++;
            bounds = new Bounds(game.Camera.Position, game.Camera.ViewWidth, game.Camera.ViewHeight);
            ICollection<Mob> mobs = game.MobsInBounds(bounds);
            List<LifeBlob> lifeBlobs = new List<LifeBlob>();
            List<Kob> kobs = new List<Kob>();
            List<Wand> wands = new List<Wand>();
            List<Crystal> crystals = new List<Crystal>();
            // Each type test is independent, so a mob matching several types goes into every
            // matching list; Wood derives from Kob and is treated as a kob here.
            foreach (Mob mob in mobs)
            {
                if (mob is LifeBlob) lifeBlobs.Add((LifeBlob)mob);
                if (mob is Kob) kobs.Add((Kob)mob);
                if (mob is Wand) wands.Add((Wand)mob);
                if (mob is Crystal) crystals.Add((Crystal)mob);
            }
            maxDensity = 0;
            minDensity = 0;
            int rOff = tick % 3;
            int cOff = (tick / 3) % 3;
            for (int r = 0; r < rows; ++r)
            {
                for (int c = 0; c < cols; ++c)
                {
                    if (r % 3 == rOff && c % 3 == cOff)
                    {
                        if (allGreen) densities[r, c] = F; else densities[r, c] = .1f;

                        // Column 0 maps to MaxX, the last column to MinX, and row 0 to MaxY; the
                        // position indexer inverts this mapping.
                        float x = ((float)c) / ((float)cols - 1);
                        float y = ((float)r) / ((float)rows - 1);
                        float cellX = x * bounds.MinX + (1 - x) * bounds.MaxX;
                        float cellY = y * bounds.MinY + (1 - y) * bounds.MaxY;
                        Vector2 cellLoc = new Vector2(cellX, cellY);
                        foreach (Crystal crystal in crystals)
                        {
                            // Crystals use a hard cutoff at their view range with no falloff.
                            // Inside it they add log(GivenEnergy + 1), so a crystal with
                            // GivenEnergy 0 adds nothing.
                            if ((crystal.GobInfo.Loc - cellLoc).Length() < crystal.GobInfo.ViewRange)
                            {
                                float d = (float)Math.Log(crystal.CrystalInfo.GivenEnergy + 1);
                                densities[r, c] += d;
                            }
                        }
                        foreach (Kob kob in kobs)
                        {
                            // Non-druid kobs add log(Energy + 1) through falloff. Energy 0 gives
                            // 0, and the demon default of -1 gives log 0, negative infinity; both
                            // are skipped by the check below.
                            float stren = (float)Math.Log(kob.KobInfo.Energy + 1);
                            if (kob is Druid)
                            {
                                // A druid counts as a fixed strength of 1, which is negated when
                                // mean, so a mean druid subtracts density.
                                stren = 1;
                                if (kob.Mean) stren *= -1;
                            }
                            else if (stren <= 0) continue;
                            float d = falloff(cellLoc, kob.GobInfo.Loc);
                            densities[r, c] += d * stren;
                        }
                        foreach (LifeBlob lifeBlob in lifeBlobs)
                        {
                            // A life blob's amount is its strength. Amounts at or below 0 are
                            // skipped, and a blob whose Source is mean subtracts density.
                            float stren = lifeBlob.LifeBlobInfo.Amount;
                            if (stren <= 0) continue;
                            if (lifeBlob.Source != null && lifeBlob.Source.Mean) stren *= -1;
                            float d = falloff(cellLoc, lifeBlob.GobInfo.Loc);
                            densities[r, c] += d * stren;
                        }
                        foreach (Wand wand in wands)
                        {
                            // Every wand adds a fixed .3 through falloff, so exactly .3 at its own
                            // position.
                            float stren = .3f;
                            float d = falloff(cellLoc, wand.GobInfo.Loc);
                            densities[r, c] += d * stren;
                        }
                    }
                    maxDensity = Math.Max(maxDensity, densities[r, c]);
                    minDensity = Math.Min(minDensity, densities[r, c]);
                }
            }
        }
    }
}
