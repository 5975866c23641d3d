// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Content): reads no files; Load gives one blank
// placeholder asset per name (texture, font, effect, sound effect or song) and never throws.

using System.Collections.Generic;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        private Dictionary<string, object> assets = new Dictionary<string, object>();

        internal ContentManager()
        { }

        public string RootDirectory { get; set; }

        /// <summary>
        /// The placeholder made for this name on its first load.
        /// </summary>
        public T Load<T>(string assetName)
        {
            object asset;
            if (!assets.TryGetValue(assetName, out asset))
            {
                if (typeof(T) == typeof(Texture2D)) asset = new Texture2D();
                else if (typeof(T) == typeof(SpriteFont)) asset = new SpriteFont();
                else if (typeof(T) == typeof(Effect)) asset = new Effect();
                else if (typeof(T) == typeof(SoundEffect)) asset = new SoundEffect();
                else if (typeof(T) == typeof(Song)) asset = new Song(assetName);
                assets[assetName] = asset;
            }
            return (T)asset;
        }
    }
}
