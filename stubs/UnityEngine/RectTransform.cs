// Stand-in for Unity's engine (UnityEngine.RectTransform), written from its callers: every game object's
// transform here is a RectTransform; rect follows sizeDelta.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Rect rect
        {
            get { return new Rect { width = m_SizeDelta.x, height = m_SizeDelta.y }; }
        }
    }
}
