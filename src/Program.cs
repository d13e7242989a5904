/*
 * Entry point: runs one Game2 until it exits, then disposes it.
 */
namespace Soccer
{
    public static class Program
    {
        static void Main()
        {
            using (var game = new Game2())
                game.Run();
        }
    }
}
