/*
 * Picks walk-cycle sprite frames from distance moved rather than time. Each frame, Update takes a
 * position and a facing vector and decides whether the mob is moving. It refreshes the stored
 * angle once the mob is more than 0.25 units from where the angle was last taken. It accumulates
 * distance along the facing vector and sets the frame to a direction block plus a step index,
 * mirroring some directions.
 */
using Cursed.geom;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using System;

namespace Cursed.view.renders
{
    public class DistanceBasedRenderInfo : SpriteRenderInfo
    {
        float cycleDistance;
        float distanceTraveled;
        Vector2 lastPosition;
        Vector2 lastSpot;
        float direction = 0;
        int w, h;
        public bool IsAnimating = false;
        public DistanceBasedRenderInfo(Bounds bounds, float cycleDistance, int w, int h)
            : base(bounds)
        {
            this.cycleDistance = cycleDistance;
            this.w = w;
            this.h = h;
        }

        public static int DirectionOffset(float direction)
        {
            // Splits the Atan2 angle, in radians, into eight 45° sectors. Opposite horizontal
            // pairs share blocks 14, 21 and 7, and IsMirrored distinguishes them. Example: 0 and π
            // both give 14. The final return covers angles that match no range, such as NaN.
            if (direction >= -Math.PI / 8 * 5 && direction < -Math.PI / 8 * 3) return 0;
            else if (direction >= Math.PI / 8 * 3 && direction < Math.PI / 8 * 5) return 28;
            else if (direction >= 7.0f / 8 * Math.PI || direction < -7.0f / 8 * Math.PI) return 14;
            else if (direction >= -Math.PI / 8 && direction < Math.PI / 8) { return 14; }
            else if (direction >= Math.PI / 8 * 5 && direction < 7.0f / 8 * Math.PI) return 21; 
            else if (direction >= Math.PI / 8 && direction < Math.PI / 8 * 3) { return 21; }
            else if (direction >= -7.0f / 8 * Math.PI && direction < -Math.PI / 8 * 5) return 7;
            else if (direction >= -Math.PI / 8 * 3 && direction < -Math.PI / 8) { return 7; }
            return 0;
        }

        public static bool IsMirrored(float direction)
        {
            // True for the sectors around 0 and the two diagonals next to it. Example: 0.5 rad is
            // mirrored; π - 0.5 is not.
            if (direction >= -Math.PI / 8 && direction < Math.PI / 8) return true;
            else if (direction >= Math.PI / 8 && direction < Math.PI / 8 * 3) return true;
            else if (direction >= -Math.PI / 8 * 3 && direction < -Math.PI / 8) return true;
            return false;
        }

        public void Update(Vector2 position, Vector2 dir)
        {
            Vector2 distance = position - lastPosition;
            // Movement of 0.01 or less between calls counts as standing still.
            if(distance.Length() <= 0.01f)
            {
                IsAnimating = false;
            }
            else
            {
                IsAnimating = true;
                // The angle changes only after at least 0.25 units of travel, which steadies the
                // facing.
                if ((lastSpot - position).Length() > 0.25f)
                {
                    direction = (float)Math.Atan2(dir.Y, dir.X);
                    lastSpot = position;
                }
            }

            if (dir != Vector2.Zero)
                distanceTraveled += Vector2.Dot(distance, dir) / dir.Length();

            if (!IsAnimating)
            {
                // Standing uses the block's first frame.
                SetDrawnFrame(DirectionOffset(direction), 1, w, h);
                this.imageMirrored = IsMirrored(direction);
            }
            else
            {
                distanceTraveled %= cycleDistance;
                int index = (int)((distanceTraveled / cycleDistance) * 4);
                // Quarters of the cycle map 0, 1, 2, 3 to frames 1, 2, 1, 3. Example:
                // cycleDistance 2 and 1.2 travelled gives 0.6 × 4 = 2.4, so index 2, which becomes
                // frame 1. A negative remainder truncates to 0 or below, which gives frame 1.
                if (index == 1) index = 2;
                else if (index != 3) index = 1;
                SetDrawnFrame(DirectionOffset(direction) + index, 1, w, h);
                this.imageMirrored = IsMirrored(direction);
            }

            // Saved for the next call's movement check.
            lastPosition = position;
        }
    }
}
