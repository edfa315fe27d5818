// Stand-in for Unity's engine (UnityEngine.Component), written from its callers: a part of a game
// object, reaching its object, transform and sibling components.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;
        internal bool Awoken;
        internal bool Pending;

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject != null ? _gameObject.name : base.name; }
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }
}
