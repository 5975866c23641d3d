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

        /// <summary>
        /// Stops only sounds it started: callers stop before every play, and a VariableSound has
        /// no instance before its first play.
        /// </summary>
        internal void removeSound(Sound s)
        {
            if (sounds.Remove(s))
                s.stopSound();
        }
    }
}
