// Stand-in for Unity's engine (UnityEngine.Behaviour), written from its callers: a component that can be
// enabled or disabled; OnEnable/OnDisable follow enabled and the object's activity.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        internal bool EnableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (gameObject != null)
                {
                    Engine.RefreshComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
        }
    }
}
