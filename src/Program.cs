namespace SpaceInvadersC
{
    /// <summary>
    /// The main class.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application. Creating new game
        /// </summary>
        static void Main(string[] args)
        {
            // Disposing the game after Run returns releases the graphics device and content.
            using (var game = new SpaceInvaders())
            game.Run();
        }
    }
}
