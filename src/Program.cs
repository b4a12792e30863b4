namespace leNorvilioGameReloaded
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the game.
        /// </summary>
        static void Main(string[] args)
        {
            LeNorvilioGame game = new LeNorvilioGame();
            game.Run();
        }
    }
}
