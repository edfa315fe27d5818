// Stand-in for Unity's engine (UnityEngine.Time), written from its callers: the simulated clock, moved
// only by the host's frames.
namespace UnityEngine
{
    public static class Time
    {
        internal static double Now;

        public static float time
        {
            get { return (float)Now; }
        }

        public static float deltaTime { get; internal set; }

        internal static int frameCount { get; set; }
    }
}
