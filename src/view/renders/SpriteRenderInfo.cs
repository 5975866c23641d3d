using Cursed.geom;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cursed.view.renders
{
    /// <summary>
    /// A textured quad over Bounds in local space, showing one cell of a sprite sheet; the
    /// whole texture unless a subclass picks a cell.
    /// </summary>
    public class SpriteRenderInfo : RenderInfo
    {
        private Bounds bounds;

        // Texture coordinates of the drawn cell.
        private float u0 = 0, v0 = 0, u1 = 1, v1 = 1;

        /// <summary>
        /// Swaps the cell's left and right edges.
        /// </summary>
        protected bool imageMirrored;

        protected VertexPositionColorTexture[] vertices;

        public SpriteRenderInfo(Bounds bounds)
        {
            this.bounds = bounds;
            SetVertices();
        }

        public Bounds Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        /// <summary>
        /// Four vertices in triangle-strip order.
        /// </summary>
        public VertexPositionColorTexture[] Vertices
        {
            get
            {
                return this.vertices;
            }
        }

        /// <summary>
        /// Picks cell (x, y) of a sheet of w by h cells.
        /// </summary>
        protected void SetDrawnFrame(int x, int y, int w, int h)
        {
            u0 = (float)x / w;
            u1 = (float)(x + 1) / w;
            v0 = (float)y / h;
            v1 = (float)(y + 1) / h;
        }

        /// <summary>
        /// Rebuilds the quad from Bounds, Mask, the cell and the mirroring.
        /// </summary>
        public virtual void SetVertices()
        {
            if (vertices == null)
                vertices = new VertexPositionColorTexture[4];
            float left = imageMirrored ? u1 : u0;
            float right = imageMirrored ? u0 : u1;
            // World Y points up and texture V points down, so the top edge (MaxY) takes v0.
            setVertex(0, bounds.MinX, bounds.MaxY, left, v0);
            setVertex(1, bounds.MaxX, bounds.MaxY, right, v0);
            setVertex(2, bounds.MinX, bounds.MinY, left, v1);
            setVertex(3, bounds.MaxX, bounds.MinY, right, v1);
        }

        private void setVertex(int i, float x, float y, float u, float v)
        {
            vertices[i].Position = new Vector3(x, y, 0);
            vertices[i].Color = Mask;
            vertices[i].TextureCoordinate = new Vector2(u, v);
        }

        /// <summary>
        /// The clone gets its own vertex array, since SetVertices writes the array in place.
        /// </summary>
        public override object Clone()
        {
            SpriteRenderInfo clone = (SpriteRenderInfo)base.Clone();
            clone.vertices = (VertexPositionColorTexture[])this.vertices.Clone();
            return clone;
        }
    }
}
