/*
 * Wraps an XNA SoundEffectInstance with a priority. Sound holds the instance and the direct
 * instance controls. SimpleSound builds the instance from a SoundBank and routes play and stop
 * through its SoundManager, using addSound and removeSound, instead of touching the instance
 * itself.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Cursed.sound
{
    abstract public class Sound
    {
        protected SoundManager.PRIORITY pri;
        protected SoundEffectInstance current;

        /// <summary>
        /// Priority defaults to MEDIUM when none is given.
        /// </summary>
        public Sound()
        {
            this.pri = SoundManager.PRIORITY.MEDIUM;
        }

        public Sound(SoundManager.PRIORITY pri)
        {
            this.pri = pri;
        }

        /// <summary>
        /// playSound, stopSound, pause and resume act on the instance directly and are internal to
        /// the assembly; public callers use play and stop.
        /// </summary>
        virtual internal void playSound() { this.current.Play(); }

        virtual internal void stopSound() { this.current.Stop(); }

        /// <summary>
        /// Pauses the sound.
        /// </summary>
        internal void pause() { this.current.Pause(); }

        /// <summary>
        /// Resumes the sound.
        /// </summary>
        internal void resume() { this.current.Resume(); }

        abstract public void play();

        abstract public void stop();

        public SoundManager.PRIORITY Priority
        {
            get
            {
                return this.pri;
            }
            set
            {
                this.pri = value;
            }
        }

        /// <summary>
        /// Used to clean up if the sound stops on it's own
        /// </summary>
        internal bool isStopped()
        {
            // True once the instance has reached SoundState.Stopped, including when a non-looping
            // sound finishes on its own.
            return this.current.State == SoundState.Stopped;
        }

        abstract public float Volume
        {
            get;
            set;
        }
    }

    class SimpleSound : Sound
    {
        private SoundManager mngr = null;

        public SimpleSound(SoundBank bank, SoundManager mngr, String filename)
        {
            // Each SimpleSound owns one instance from the bank; this constructor uses volume 0.5
            // without looping.
            current = bank.getInstance(filename);
            current.Volume = .5f;
            current.IsLooped = false;

            this.mngr = mngr;
        }

        public SimpleSound(SoundBank bank, SoundManager mngr, String filename, float volume)
        {
            current = bank.getInstance(filename);
            current.Volume = volume;
            current.IsLooped = false;

            this.mngr = mngr;
        }

        public SimpleSound(SoundBank bank, SoundManager mngr, String filename, float volume, bool loop)
        {
            current = bank.getInstance(filename);
            current.Volume = volume;
            current.IsLooped = loop;

            this.mngr = mngr;
        }

        override public void play()
        {
            // play does not start the instance here; it hands the sound to the manager.
            this.mngr.addSound(this);
        }

        override public void stop()
        {
            this.mngr.removeSound(this);
        }

        override public float Volume
        {
            get
            {
                return this.current.Volume;
            }
            set
            {
                this.current.Volume = value;
            }
        }
    }
}
