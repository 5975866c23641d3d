/*
 * A time-driven sprite animation: frameProgression lists sheet frames, and the share of duration
 * elapsed picks one of them. The last frame is held once time runs past the end. The short
 * constructor fills the list with points (0, 0) to (w - 1, 0). Update also applies a
 * direction-based column offset and mirroring from DistanceBasedRenderInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cursed.geom;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Cursed.view.renders
{
    public class SimpleTimeAnimationInfo : SpriteRenderInfo
    {
        private float duration;
        private float elapsedSeconds = 0;
        int w;
        int h;
        List<Point> frameProgression;
        public SimpleTimeAnimationInfo(Bounds bounds, float duration, int w, int h, List<Point> frameProgression) : base(bounds)
        {
            this.w = w;
            this.h = h;
            this.duration = duration;
            this.frameProgression = frameProgression;
        }
        public SimpleTimeAnimationInfo(Bounds bounds, float duration, int w, int h) : base(bounds)
        {
            this.w = w;
            this.h = h;
            this.duration = duration;
            this.frameProgression = new List<Point>();
            for (int i = 0; i < w; i++)
            {
                frameProgression.Add(new Point(i, 0));
            }
        }

        public bool FinishedAnimating
        {
            get
            {
                // Turns true once elapsed time exceeds duration, while the last frame stays shown.
                return elapsedSeconds > duration;
            }
        }

        public void Update(float direction, GameTime gameTime)
        {
            elapsedSeconds += (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Frame index example: with duration 1, four frames and 0.6 s elapsed, 0.6 × 4 = 2.4
            // gives index 2; at 1.2 s it gives 4, clamped to 3.
            SetDrawnFrame(frameProgression[Math.Min((int)((elapsedSeconds / duration) * frameProgression.Count), frameProgression.Count - 1)].X + DistanceBasedRenderInfo.DirectionOffset(direction), frameProgression[Math.Min((int)((elapsedSeconds / duration) * frameProgression.Count), frameProgression.Count - 1)].Y, w, h);
            imageMirrored = DistanceBasedRenderInfo.IsMirrored(direction);
        }

        public float ElapsedSeconds
        {
            get
            {
                return elapsedSeconds;
            }
            set
            {
                // Negative times clamp to 0. The frame is set without the direction offset, and
                // mirroring is left as it was.
                elapsedSeconds = Math.Max(0, value);
                int frame = Math.Min((int)((elapsedSeconds / duration) * frameProgression.Count), frameProgression.Count - 1);
                SetDrawnFrame(frameProgression[frame].X, frameProgression[frame].Y, w, h);
            }
        }
    }
}
