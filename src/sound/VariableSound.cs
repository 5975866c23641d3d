/*
 * Plays one sound picked at random from a set of effect instances loaded from a SoundBank. play
 * chooses the current instance and hands this object to the SoundManager, and stop removes it from
 * the manager. The constructors differ only in volume, which is 0.5 unless given, and in looping,
 * which is off unless given.
 */
using System;
using Microsoft.Xna.Framework.Audio;

namespace Cursed.sound
{
    class VariableSound : Sound
    {
        private SoundEffectInstance[] sounds;
        private SoundManager mngr;
        private Random rnd;

        public VariableSound(SoundBank bank, SoundManager mngr, String[] filenames, Random rnd)
        {
            sounds = new SoundEffectInstance[filenames.Length];
            for (int i = 0; i < filenames.Length; ++i)
            {
                sounds[i] = bank.getInstance(filenames[i]);
                sounds[i].Volume = 0.5f;
                sounds[i].IsLooped = false;
            }
            this.rnd = rnd;
            this.mngr = mngr;
        }

        public VariableSound(SoundBank bank, SoundManager mngr, String[] filenames, float volume, Random rnd)
        {
            sounds = new SoundEffectInstance[filenames.Length];
            for (int i = 0; i < filenames.Length; ++i)
            {
                sounds[i] = bank.getInstance(filenames[i]);
                sounds[i].Volume = volume;
                sounds[i].IsLooped = false;
            }
            this.rnd = rnd;
            this.mngr = mngr;
        }

        public VariableSound(SoundBank bank, SoundManager mngr, String[] filenames, float volume, bool loop, Random rnd)
        {
            sounds = new SoundEffectInstance[filenames.Length];
            for (int i = 0; i < filenames.Length; ++i)
            {
                sounds[i] = bank.getInstance(filenames[i]);
                sounds[i].Volume = volume;
                sounds[i].IsLooped = loop;
            }
            this.rnd = rnd;
            this.mngr = mngr;
        }

        public override void play()
        {
            // Next(sounds.Length) yields an index from 0 to Length-1. An empty filename array
            // leaves no instance to pick, so the indexing throws.
            current = sounds[rnd.Next(sounds.Length)];
            mngr.addSound(this);
        }

        public override void stop()
        {
            mngr.removeSound(this);
        }

        /// <summary>
        /// Reads and writes only the instance chosen by the last play, not every instance in the
        /// set.
        /// </summary>
        public override float Volume
        {
            get
            {
                return current.Volume;
            }

            set
            {
                current.Volume = value;
            }
        }
    }
}
