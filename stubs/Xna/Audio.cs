// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Audio): silent sound effects whose instances keep
// their play state, volume and looping but play nothing.

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>
    /// A silent sound.
    /// </summary>
    public class SoundEffect
    {
        internal SoundEffect()
        { }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance();
        }
    }

    /// <summary>
    /// Stopped until Play; a silent sound never ends by itself, so it plays until Stop.
    /// </summary>
    public class SoundEffectInstance
    {
        private SoundState state = SoundState.Stopped;

        internal SoundEffectInstance()
        {
            Volume = 1;
        }

        public SoundState State
        {
            get { return state; }
        }

        public float Volume { get; set; }

        public bool IsLooped { get; set; }

        public void Play()
        {
            state = SoundState.Playing;
        }

        public void Stop()
        {
            state = SoundState.Stopped;
        }

        public void Pause()
        {
            if (state == SoundState.Playing) state = SoundState.Paused;
        }

        public void Resume()
        {
            if (state == SoundState.Paused) state = SoundState.Playing;
        }
    }

    public enum SoundState
    {
        Playing,
        Paused,
        Stopped
    }
}
