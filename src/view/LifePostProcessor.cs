/*
 * Draws a LifeMap as a grid of textured triangles stretched over the camera view, with each
 * vertex's alpha taken from its map cell. Vertices are built once per grid size in unit
 * coordinates. draw resizes the grid when the map's size differs, writes the alphas, and sets the
 * effect's camera, texture and a World matrix that scales the unit square to the view. Changing
 * the grid size through setGrid or the grid properties rebuilds the vertices, and every alpha
 * resets to Color.White's opaque value until the next applyMap.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Cursed.view
{
    class LifePostProcessor
    {
        private int h;
        private int w;
        private ICamera camera;
        private VertexDeclaration vd;
        private VertexPositionColorTexture[] vertices;
        private Effect effect;
        
        /// <summary>
        /// The arguments run height first, then width, matching setGrid.
        /// </summary>
        public LifePostProcessor(int h, int w, ICamera camera, Effect effect)
        {
            this.h = h;
            this.w = w;
            this.camera = camera;
            this.effect = effect;
            updateVertices();
        }

        /// <summary>
        /// Stores the size and rebuilds the vertices to match it.
        /// </summary>
        public void setSize(int h, int w)
        {
            setGrid(h, w);
        }

        public void draw(GraphicsDevice device, LifeMap map, Texture2D texture)
        {
            if (map != null)
            {
                // map.Rows becomes h and map.Cols becomes w. With a null map, the last written
                // alphas are drawn again.
                if (map.Cols != w || map.Rows != h) setGrid(map.Rows, map.Cols);
                applyMap(map);
            }
            
            effect.Parameters["View"].SetValue(camera.View);
            effect.Parameters["Projection"].SetValue(camera.Projection);
            effect.Parameters["EyePosition"].SetValue(camera.Position3);
            effect.Parameters["BasicTexture"].SetValue(texture);
            // The scale flips Y and the translation centres the unit square on the camera. Vertex
            // x 0 lands at Position.X - ViewWidth / 2 and vertex y 0 at Position.Y + ViewHeight /
            // 2, so grid row 0 is the top edge, as LifeMap row 0 is MaxY.
            Matrix m = Matrix.CreateScale(camera.ViewWidth, -camera.ViewHeight, 1)
                *Matrix.CreateTranslation(new Vector3(camera.Position, 0) - new Vector3(camera.ViewWidth, -camera.ViewHeight, 0) / 2);
            effect.Parameters["World"].SetValue(m);
            effect.Begin();
            effect.Parameters["ShaderIndex"].SetValue(3);
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.VertexDeclaration = vd;
                // The triangle count w * h * 2 spans the whole vertex array, six vertices per grid
                // point.
                device.DrawUserPrimitives<VertexPositionColorTexture>(PrimitiveType.TriangleList, vertices, 0, w * h * 2);
                pass.End();
            }
            effect.End();
        }

        public void updateVertices()
        {
            // The array has w * h * 6 slots, while the loops fill only the (w - 1) * (h - 1)
            // quads; the remaining slots keep default vertices.
            vertices = new VertexPositionColorTexture[w * h * 6];
            for (int r = 0; r < h - 1; ++r)
            {
                for (int c = 0; c < w - 1; ++c)
                {
                    // The position puts the column on X and the row on Y, both normalised by the
                    // grid size minus 1.
                    float row = r;
                    float col = c;

                    // Each quad starts at slot (c + r * w) * 6: for w 4, r 1 and c 2 that is slot
                    // 36. Its two triangles are (c, r), (c + 1, r + 1), (c, r + 1) and (c, r), (c
                    // + 1, r), (c + 1, r + 1), in grid units.
                    vertices[(c + r * w) * 6] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6].Color = Color.White;
                    vertices[(c + r * w) * 6].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));


                    row = r + 1;
                    col = c + 1;
                    vertices[(c + r * w) * 6 + 1] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6 + 1].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6 + 1].Color = Color.White;
                    vertices[(c + r * w) * 6 + 1].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));


                    row = r + 1;
                    col = c;
                    vertices[(c + r * w) * 6 + 2] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6 + 2].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6 + 2].Color = Color.White;
                    vertices[(c + r * w) * 6 + 2].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));


                    row = r;
                    col = c;
                    vertices[(c + r * w) * 6 + 3] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6 + 3].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6 + 3].Color = Color.White;
                    vertices[(c + r * w) * 6 + 3].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));


                    row = r;
                    col = c + 1;
                    vertices[(c + r * w) * 6 + 4] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6 + 4].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6 + 4].Color = Color.White;
                    vertices[(c + r * w) * 6 + 4].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));


                    row = r + 1;
                    col = c + 1;
                    vertices[(c + r * w) * 6 + 5] = new VertexPositionColorTexture();
                    vertices[(c + r * w) * 6 + 5].Position = new Vector3(col / (w - 1), row / (h - 1), 0);
                    vertices[(c + r * w) * 6 + 5].Color = Color.White;
                    vertices[(c + r * w) * 6 + 5].TextureCoordinate = new Vector2(col / (w - 1), row / (h - 1));

                    // The declaration uses the game's graphics device and the
                    // VertexPositionColorTexture layout; draw sets it on the device in each pass.
                    vd = new VertexDeclaration(CursedGame.TheGame.GraphicsDevice, VertexPositionColorTexture.VertexElements);
                    
                }
            }
        }

        public void applyMap(LifeMap map)
        {
            for (int r = 0; r < h - 1; ++r)
            {
                for (int c = 0; c < w - 1; ++c)
                {
                    int mapRow = r;
                    // Vertex columns are mirrored against the map: vertex column k reads map
                    // column w - 1 - k, because LifeMap column 0 sits at MaxX while vertex x 0 is
                    // the left edge. With w 40, vertex column 0 reads map column 39; rows need no
                    // flip.
                    int mapCol = w - (c + 1);
                    
                    // The map value in 0 to 1 becomes an alpha byte: 0.55 gives 140.
                    int alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6].Color.A = (byte)(alpha);


                    mapRow = r + 1;
                    mapCol = w - (c + 1) - 1;
                    alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6 + 1].Color.A = (byte)(alpha);

                    mapRow = r + 1;
                    mapCol = w - (c + 1);
                    alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6 + 2].Color.A = (byte)(alpha);

                    mapRow = r;
                    mapCol = w - (c + 1);
                    alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6 + 3].Color.A = (byte)(alpha);

                    mapRow = r;
                    mapCol = w - (c + 1) - 1;
                    alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6 + 4].Color.A = (byte)(alpha);

                    mapRow = r + 1;
                    mapCol = w - (c + 1) - 1;
                    alpha = (int)(255 * map[mapRow, mapCol]);
                    vertices[(c + r * w) * 6 + 5].Color.A = (byte)(alpha);
                }
            }
        }

        public int GridWidth
        {
            get
            {
                return w;
            }
            set
            {
                // Setting either dimension alone rebuilds the vertices at once, while setGrid
                // changes both before a single rebuild.
                w = value; updateVertices();
            }
        }
        public int GridHeight
        {
            get
            {
                return h;
            }
            set
            {
                h = value; updateVertices();
            }
        }

        public void setGrid(int h, int w)
        {
            this.h = h;
            this.w = w;
            updateVertices();
        }
    }
}
