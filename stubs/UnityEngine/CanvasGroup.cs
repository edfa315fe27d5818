// Stand-in for Unity's engine (UnityEngine.CanvasGroup), written from its callers.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
