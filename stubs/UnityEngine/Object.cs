// Stand-in for Unity's engine (UnityEngine.Object), written from its callers: destroyed objects compare
// equal to null, Destroy takes effect at the end of the frame, Instantiate deep-copies a hierarchy.
namespace UnityEngine
{
    public class Object
    {
        private string _name = string.Empty;
        internal bool Destroyed;
        internal bool DestroyQueued;

        public virtual string name
        {
            get { return _name; }
            set { _name = value ?? string.Empty; }
        }

        #region Null semantics

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.Destroyed;
            bool bNull = (object)b == null || b.Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (other != null && (object)o == null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the short type name, as "Cube (GameObject)"; Unity writes the full one, as
            // "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        #endregion

        #region Static API

        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target != null)
            {
                Engine.KeepOnLoad(target);
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, parent);
        }

        #endregion
    }
}
