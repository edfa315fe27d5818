// Stand-in for Unity's engine (UnityEngine.Screen), written from its callers: a fixed phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static float dpi
        {
            get { return 320f; }
        }
    }
}
