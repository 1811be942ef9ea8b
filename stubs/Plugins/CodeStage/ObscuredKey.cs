// Stand-in for the CodeStage Anti-Cheat Toolkit's common part: the random keys that the obscured types encrypt
// their values with.
namespace CodeStage.AntiCheat.Common
{
    public static class ObscuredKey
    {
        private static readonly System.Random generator = new System.Random();

        /* A new key, never 0. */
        public static int Next()
        {
            lock (generator)
            {
                return generator.Next(1, int.MaxValue);
            }
        }
    }
}
