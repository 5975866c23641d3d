// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Media): a silent media player that keeps the song
// last played in Queue.ActiveSong.

namespace Microsoft.Xna.Framework.Media
{
    public static class MediaPlayer
    {
        private static MediaQueue queue = new MediaQueue();

        public static bool IsRepeating { get; set; }

        public static MediaQueue Queue
        {
            get { return queue; }
        }

        public static void Play(Song song)
        {
            queue.ActiveSong = song;
        }

        public static void Stop()
        { }
    }

    public class MediaQueue
    {
        internal MediaQueue()
        { }

        public Song ActiveSong { get; internal set; }
    }

    /// <summary>
    /// A silent song named after its asset.
    /// </summary>
    public class Song
    {
        private string name;

        internal Song(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }
    }
}
