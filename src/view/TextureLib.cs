/*
 * Loads textures through a ContentManager from the Images folder and caches them by asset name, so
 * each one is loaded only once. The cache is static and shared by every TextureLib, so a texture
 * first loaded through one instance's ContentManager is returned to all of them.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Cursed.view {
    public class TextureLib {

        private ContentManager content;
        // Loaded textures by asset name
        private static Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public TextureLib(ContentManager content) {
            this.content = content;
        }
        public Texture2D GetTexture(string assetName) {
            Texture2D tex;
            try {
                tex = textures[assetName];
            } catch (KeyNotFoundException) {
                // A cache miss throws KeyNotFoundException, which is caught to load and store the
                // texture; the key is the bare asset name, while the load path adds the Images
                // folder in front.
                textures.Add(assetName, content.Load<Texture2D>("Images\\"+assetName));
                tex = textures[assetName];
            }
            return tex;
        }
    }
}
