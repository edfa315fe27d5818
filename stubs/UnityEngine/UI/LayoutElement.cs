// Stand-in for Unity's engine (UnityEngine.UI.LayoutElement), written from its callers.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private float m_PreferredWidth = -1f;
        [SerializeField]
        private float m_PreferredHeight = -1f;

        public float preferredWidth
        {
            get { return m_PreferredWidth; }
            // Unlike Unity's LayoutElement, setting this marks no layout for rebuild.
            set { m_PreferredWidth = value; }
        }

        public float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
