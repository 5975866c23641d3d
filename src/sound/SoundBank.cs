/*
 * Caches SoundEffects by name after loading them from the "Sounds" content folder. Every request
 * gets a new SoundEffectInstance. A name that is not yet cached is loaded on its first request.
 */
namespace Cursed.sound
{
    using System.Collections.Generic;

    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;

    public class SoundBank
    {
        private Dictionary<string, SoundEffect> sounds;
        private ContentManager content;

        public SoundBank(ContentManager content)
        {
            this.content = content;
            this.sounds = new Dictionary<string, SoundEffect>();
        }

        public void loadSound(string name)
        {
            // Dictionary.Add throws if the name is already cached.
            this.sounds.Add(name, this.content.Load<SoundEffect>("Sounds\\" + name));
        }

        public SoundEffectInstance getInstance(string name)
        {
            // load the file on demand
            try
            {
                return (this.sounds[name]).CreateInstance();
            }
            catch (KeyNotFoundException)
            {
                this.loadSound(name);
            }

            return (this.sounds[name]).CreateInstance();
        }
    }
}
