namespace Cursed
{
    /// <summary>
    /// Made by the game at start-up; nothing uses it yet.
    /// </summary>
    public class SaveUtil
    {
        private CursedGame game;

        public SaveUtil(CursedGame game)
        {
            this.game = game;
        }
    }
}
