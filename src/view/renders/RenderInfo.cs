using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    /// <summary>
    /// What a render needs to draw one thing: the render itself, the texture, a colour mask and
    /// the world transform.
    /// </summary>
    public class RenderInfo
    {
        private Texture2D texture;
        private Color mask = Color.White;
        private Render render;
        private Matrix transform = Matrix.Identity;

        public Texture2D Texture
        {
            get
            {
                return this.texture;
            }
            set
            {
                this.texture = value;
            }
        }

        public Color Mask
        {
            get
            {
                return this.mask;
            }
            set
            {
                this.mask = value;
            }
        }

        public Render Render
        {
            get
            {
                return this.render;
            }
            set
            {
                this.render = value;
            }
        }

        public Matrix Transform
        {
            get
            {
                return this.transform;
            }
            set
            {
                this.transform = value;
            }
        }

        /// <summary>
        /// A shallow copy; subclasses copy what a clone must not share.
        /// </summary>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
