// Stand-in for Unity's engine (UnityEngine.GameObject), written from its callers: a node of the
// parent/child tree holding components; SetActive drives Awake/OnEnable/OnDisable.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool IsAsset;
        private bool _activeSelf = true;
        private readonly Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            IsAsset = Engine.BuildingAssets > 0;
            // Every object gets a RectTransform here, while Unity gives a new GameObject created
            // from script a plain Transform.
            _transform = new RectTransform();
            _transform.Attach(this);
            Components.Add(_transform);
            Engine.AddRoot(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.ParentInternal)
                {
                    if (!t.gameObject._activeSelf)
                    {
                        return false;
                    }
                }
                return !Destroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            _activeSelf = value;
            Engine.Refresh(this);
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in Components)
            {
                if (!c.Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in Components)
            {
                if (!c.Destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.Children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        #endregion
    }
}
