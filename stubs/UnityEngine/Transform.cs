// Stand-in for Unity's engine (UnityEngine.Transform), written from its callers: the parent/child tree
// and plain positions (world position = parents' local positions added up; no rotation or scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        internal Transform ParentInternal;

        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector3 position
        {
            get { return ParentInternal == null ? m_LocalPosition : ParentInternal.position + m_LocalPosition; }
            set { m_LocalPosition = ParentInternal == null ? value : value - ParentInternal.position; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Transform parent
        {
            get { return ParentInternal; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// When worldPositionStays is true, only the position is kept. Unity also keeps the world
        /// rotation and scale, which this stub leaves out of its sums.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Engine.SetParent(this, p);
            if (worldPositionStays)
            {
                position = world;
            }
        }

        public void SetAsLastSibling()
        {
            if (ParentInternal != null)
            {
                ParentInternal.Children.Remove(this);
                ParentInternal.Children.Add(this);
            }
            else if (Engine.Roots.Remove(gameObject))
            {
                Engine.Roots.Add(gameObject);
            }
        }
    }
}
