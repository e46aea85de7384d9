/*
 * Program entry point: creates an Engine, calls Run, and disposes the Engine once Run returns or
 * throws.
 */
namespace lawnDefense
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (var game = new Engine())
                game.Run();
        }
    }
}
