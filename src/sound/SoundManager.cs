using System.Collections.Generic;

namespace Cursed.sound
{
    /// <summary>
    /// Starts and stops Sounds and keeps the ones it started.
    /// </summary>
    public class SoundManager
    {
        public enum PRIORITY { LOW, MEDIUM, HIGH }

        private HashSet<Sound> sounds = new HashSet<Sound>();

        internal void addSound(Sound s)
        {
            s.playSound();
            sounds.Add(s);
        }

        internal void removeSound(Sound s)
        {
            s.stopSound();
            sounds.Remove(s);
        }
    }
}
