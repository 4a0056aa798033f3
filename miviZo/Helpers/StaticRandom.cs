using System;

namespace miviZo.Helpers
{
    /// <summary>
    /// One Random for the whole app, so quick successive uses do not repeat the same seed.
    /// </summary>
    public static class StaticRandom
    {
        public static Random Instance { get; } = new Random();
    }
}
