namespace Cursed
{
#if WINDOWS || LINUX
    /// <summary>
    /// The main class.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (CursedGame game = new CursedGame())
            {
                game.Run();
            }
        }
    }
#endif
}
