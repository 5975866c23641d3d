/*
 * Wraps one of two demon animation presets and forwards drawing state to it. ChangeState swaps the
 * inner render between a walking animation and a timed attack animation. Update advances whichever
 * one is active and returns from attack to walk when the attack finishes. It also copies this
 * wrapper's mask, bounds, texture and transform onto the inner render. SetVertices lets the inner
 * render compute its vertices and adopts them.
 */
using Cursed.geom;
using Microsoft.Xna.Framework;

using System;

using Microsoft.Xna.Framework.Graphics;


namespace Cursed.view.renders
{
    public class AnimatedSpriteRenderInfo : SpriteRenderInfo
    {

        // for now only the states walk and attack will be used
        string state = "walk";

        /// <summary>
        /// Heading in radians from Math.Atan2(dir.Y, dir.X); a dir of (0,1) gives π/2.
        /// </summary>
        float direction=0;

        /// <summary>
        /// Starts on the walking preset, matching the initial walk state.
        /// </summary>
        SpriteRenderInfo renderInfo = (SpriteRenderInfo) RenderPresets.GetPreset("DemonWalking");

        public AnimatedSpriteRenderInfo(Bounds bounds) : base (bounds)  { }

        public SpriteRenderInfo CurrentRenderInfo
        {
            get
            {
                return renderInfo;
            }
        }
        /// <summary>
        /// position and dir in our coordinate system
        /// </summary>
        /// <param name="position"></param>
        /// <param name="dir"></param>
        public void Update(Vector2 position, Vector2 dir, GameTime gameTime)
        {
            // Walk advances using position and dir. Attack advances using the angle and elapsed
            // time, then switches back to walk once FinishedAnimating is true.
            direction = (float)Math.Atan2(dir.Y, dir.X);

            if (state == "walk")
                ((DistanceBasedRenderInfo)renderInfo).Update(position, dir);

            if (state == "attack")
            {
                ((SimpleTimeAnimationInfo)renderInfo).Update(direction, gameTime);
                if (((SimpleTimeAnimationInfo)renderInfo).FinishedAnimating)
                {
                    ChangeState("walk");
                }
            }

            // These are copied after the animation step, so the inner render draws with this
            // object's current mask, bounds, texture and transform.
            renderInfo.Mask = this.Mask;
            renderInfo.Bounds = this.Bounds;
            renderInfo.Texture = this.Texture;
            renderInfo.Transform = this.Transform;
        }

        public string CurrentState
        {
            get
            {
                return state;
            }
        }

        /// <summary>
        /// Any string other than walk or attack leaves the state and inner render unchanged. Each
        /// valid call fetches its preset again.
        /// </summary>
        public void ChangeState( string newState)
        {
            switch (newState)
            {
                case "walk" :
                    state = "walk";
                    renderInfo = (DistanceBasedRenderInfo) RenderPresets.GetPreset("DemonWalking");
                    break;
                case "attack":
                    state = "attack";
                    renderInfo = (SimpleTimeAnimationInfo)RenderPresets.GetPreset("DemonAttack");
                    break;

            }

        }

        /// <summary>
        /// The inner render computes its vertices, and this object then takes its Vertices as its
        /// own.
        /// </summary>
        public override void SetVertices()
        {
            switch (state)
            {
                case "walk":
                    ((DistanceBasedRenderInfo)renderInfo).SetVertices();
                    break;
                case "attack":
                    ((SimpleTimeAnimationInfo)renderInfo).SetVertices();
                    break;

            }

            renderInfo.SetVertices();
            this.vertices = renderInfo.Vertices;
        }

    }
}
