// Stand-in for Unity's engine (UnityEngine.Rect), written from its callers.
namespace UnityEngine
{
    public struct Rect
    {
        public float width;
        public float height;

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }
    }
}
