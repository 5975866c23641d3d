// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics): Color does real colour math in XNA
// 3.1's shape (bytes, or floats clamped to 0..1); the device, sprite batch, effects, render
// targets and vertices draw nothing. Effect parameters keep the last value set on them.

using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// A colour of four bytes (R, G, B, A).
    /// </summary>
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(byte r, byte g, byte b)
            : this(r, g, b, 255)
        { }

        public Color(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        { }

        /// <summary>
        /// Each channel is clamped to 0..1, scaled to 0..255 and rounded to nearest.
        /// </summary>
        public Color(float r, float g, float b, float a)
            : this(toByte(r), toByte(g), toByte(b), toByte(a))
        { }

        public byte R
        {
            get { return r; }
        }

        public byte G
        {
            get { return g; }
        }

        public byte B
        {
            get { return b; }
        }

        public byte A
        {
            get { return a; }
            set { a = value; }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255, 255); }
        }

        public static Color Black
        {
            get { return new Color(0, 0, 0, 255); }
        }

        public static Color Red
        {
            get { return new Color(255, 0, 0, 255); }
        }

        public static Color Blue
        {
            get { return new Color(0, 0, 255, 255); }
        }

        public static Color Gray
        {
            get { return new Color(128, 128, 128, 255); }
        }

        private static byte toByte(float value)
        {
            return (byte)Math.Round(Math.Clamp(value, 0f, 1f) * 255f);
        }
    }

    /// <summary>
    /// The device: a back buffer size and render states; it draws nothing.
    /// </summary>
    public class GraphicsDevice
    {
        private Viewport viewport;
        private RenderState renderState = new RenderState();
        private DisplayMode displayMode = new DisplayMode();

        internal GraphicsDevice(int width, int height)
        {
            viewport = new Viewport(width, height);
        }

        internal void resize(int width, int height)
        {
            viewport = new Viewport(width, height);
        }

        public RenderState RenderState
        {
            get { return renderState; }
        }

        public Viewport Viewport
        {
            get { return viewport; }
        }

        public DisplayMode DisplayMode
        {
            get { return displayMode; }
        }

        public VertexDeclaration VertexDeclaration { get; set; }

        public void SetRenderTarget(int renderTargetIndex, RenderTarget2D renderTarget)
        { }

        public void Clear(Color color)
        { }

        public void DrawUserPrimitives<T>(PrimitiveType primitiveType, T[] vertexData, int vertexOffset, int primitiveCount) where T : struct
        { }
    }

    public class RenderState
    {
        public CullMode CullMode { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool DepthBufferEnable { get; set; }
    }

    public struct Viewport
    {
        private int width;
        private int height;

        internal Viewport(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }
    }

    public class DisplayMode
    {
        /// <summary>
        /// This stub always reports SurfaceFormat.Color, whereas XNA reports the format of the
        /// adapter's current display mode.
        /// </summary>
        public SurfaceFormat Format
        {
            get { return SurfaceFormat.Color; }
        }
    }

    public enum SurfaceFormat
    {
        Color
    }

    /// <summary>
    /// Draws nothing.
    /// </summary>
    public class SpriteBatch
    {
        private GraphicsDevice graphicsDevice;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            this.graphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice
        {
            get { return graphicsDevice; }
        }

        /// <summary>
        /// No Begin/End pairing is checked here, so any call order passes; XNA throws
        /// InvalidOperationException for Begin twice without End, or for Draw, DrawString or End
        /// without Begin.
        /// </summary>
        public void Begin(SpriteBlendMode blendMode, SpriteSortMode sortMode, SaveStateMode stateMode)
        { }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
        { }

        /// <summary>
        /// This stub accepts any character, whereas XNA throws ArgumentException for a character
        /// the font lacks when the font has no DefaultCharacter.
        /// </summary>
        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        { }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
        { }

        public void End()
        { }
    }

    /// <summary>
    /// A font whose every glyph is 10 wide and 20 high.
    /// </summary>
    public class SpriteFont
    {
        internal SpriteFont()
        { }

        public int LineSpacing
        {
            get { return 20; }
        }

        /// <summary>
        /// 10 per character of the longest line wide, 20 per line high; lines split on '\n'.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = Math.Max(longest, line.Length);
            }
            return new Vector2(longest * 10, lines.Length * LineSpacing);
        }
    }

    /// <summary>
    /// A blank texture.
    /// </summary>
    public class Texture2D
    {
        internal Texture2D()
        { }
    }

    /// <summary>
    /// An effect that draws nothing; its parameters keep the values set on them.
    /// </summary>
    public class Effect
    {
        private EffectParameterCollection parameters = new EffectParameterCollection();
        private EffectTechnique currentTechnique = new EffectTechnique();

        internal Effect()
        { }

        public EffectParameterCollection Parameters
        {
            get { return parameters; }
        }

        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
        }

        public void Begin()
        { }

        public void End()
        { }
    }

    /// <summary>
    /// Gives a parameter for any name, made on first access and kept.
    /// </summary>
    public class EffectParameterCollection
    {
        private Dictionary<string, EffectParameter> parameters = new Dictionary<string, EffectParameter>();

        internal EffectParameterCollection()
        { }

        /// <summary>
        /// A name the effect does not declare still yields a parameter here, whereas XNA returns
        /// null for it.
        /// </summary>
        public EffectParameter this[string name]
        {
            get
            {
                EffectParameter parameter;
                if (!parameters.TryGetValue(name, out parameter))
                {
                    parameter = new EffectParameter();
                    parameters[name] = parameter;
                }
                return parameter;
            }
        }
    }

    /// <summary>
    /// Keeps the last value set; the GetValue methods read it back as that type.
    /// </summary>
    public class EffectParameter
    {
        private object value;

        internal EffectParameter()
        { }

        public void SetValue(Matrix value)
        {
            this.value = value;
        }

        public void SetValue(Vector3 value)
        {
            this.value = value;
        }

        public void SetValue(Texture2D value)
        {
            this.value = value;
        }

        public void SetValue(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Before any SetValue this unboxes null and throws NullReferenceException, whereas XNA
        /// returns the value the effect itself currently holds.
        /// </summary>
        public Matrix GetValueMatrix()
        {
            return (Matrix)value;
        }

        public Texture2D GetValueTexture2D()
        {
            return (Texture2D)value;
        }

        public int GetValueInt32()
        {
            return (int)value;
        }
    }

    public class EffectTechnique
    {
        private EffectPassCollection passes = new EffectPassCollection();

        internal EffectTechnique()
        { }

        public EffectPassCollection Passes
        {
            get { return passes; }
        }
    }

    /// <summary>
    /// Holds one pass.
    /// </summary>
    public class EffectPassCollection : IEnumerable<EffectPass>
    {
        /// <summary>
        /// This stub always has exactly one pass, whereas in XNA a technique has as many passes as
        /// the effect defines for it.
        /// </summary>
        private List<EffectPass> passes = new List<EffectPass> { new EffectPass() };

        internal EffectPassCollection()
        { }

        public IEnumerator<EffectPass> GetEnumerator()
        {
            return passes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class EffectPass
    {
        internal EffectPass()
        { }

        public void Begin()
        { }

        public void End()
        { }
    }

    /// <summary>
    /// Renders nothing; GetTexture gives the same blank texture each time.
    /// </summary>
    public class RenderTarget2D
    {
        private Texture2D texture = new Texture2D();

        public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
        { }

        public Texture2D GetTexture()
        {
            return texture;
        }
    }

    public class VertexDeclaration
    {
        public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
        { }
    }

    public struct VertexElement
    { }

    public struct VertexPositionColorTexture
    {
        public Vector3 Position;
        public Color Color;
        public Vector2 TextureCoordinate;

        /// <summary>
        /// These are three default VertexElement values that describe nothing, whereas XNA's array
        /// gives the offset, format and usage of the position, colour and texture coordinate.
        /// </summary>
        public static readonly VertexElement[] VertexElements = new VertexElement[3];
    }

    public enum PrimitiveType
    {
        TriangleList,
        TriangleStrip
    }

    public enum Blend
    {
        SourceAlpha,
        InverseSourceAlpha
    }

    public enum CullMode
    {
        None
    }

    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public enum SpriteSortMode
    {
        Deferred,
        Immediate,
        Texture
    }

    public enum SaveStateMode
    {
        SaveState
    }

    public enum SpriteEffects
    {
        None
    }
}
