// Stand-in for Unity's engine: what its scene and prefab data would do, not Unity API.
// Wire: when a component is added, each serialized field (public or [SerializeField], inherited private
// ones included) that is null gets a value: a component or GameObject type a child object named after
// the field (the component added to it, itself wired); an array of them four such children; Sprite,
// Texture, Texture2D and AudioClip a blank placeholder; a string "", a list or other array an empty one,
// a [Serializable] class a fresh instance. Abstract types and interfaces are left alone; a type already
// twice in the chain being wired is left alone (no endless recursion).
// CopyFields: Instantiate's copy of serialized fields, references inside the copied hierarchy pointing
// to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Wiring
    {
        private const int ArrayLength = 4;
        private const int MaxDepth = 12;
        private static readonly List<Type> Chain = new List<Type>();
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (FieldCache.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    // Unlike Unity, a public field of a type Unity does not serialize (a
                    // Dictionary or an interface, for instance) is still listed here. Make gives
                    // such a field no value, and Copyable leaves it uncopied.
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        list.Add(f);
                    }
                }
            }
            fields = list.ToArray();
            FieldCache[type] = fields;
            return fields;
        }

        #region Wire

        internal static void Wire(Component c)
        {
            Chain.Add(c.GetType());
            try
            {
                foreach (FieldInfo f in SerializedFields(c.GetType()))
                {
                    if (f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(c) != null)
                    {
                        continue;
                    }
                    object value = Make(f.FieldType, f.Name, c.transform, 0);
                    if (value != null)
                    {
                        f.SetValue(c, value);
                    }
                }
            }
            finally
            {
                Chain.RemoveAt(Chain.Count - 1);
            }
        }

        private static object Make(Type type, string name, Transform parent, int depth)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type == typeof(GameObject))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(parent, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || Chain.Count >= MaxDepth || Chain.Count(t => t == type) >= 2)
                {
                    return null;
                }
                GameObject go = new GameObject(name);
                go.transform.SetParent(parent, false);
                return Engine.AddComponent(go, type);
            }
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture) || type == typeof(Texture2D))
            {
                Object art = type == typeof(Sprite) ? new Sprite() : type == typeof(AudioClip) ? (Object)new AudioClip() : new Texture2D(2, 2);
                art.name = name;
                return art;
            }
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                bool objects = typeof(Object).IsAssignableFrom(element);
                if (objects && (element.IsAbstract || element.IsInterface))
                {
                    return null;
                }
                Array array = Array.CreateInstance(element, objects ? ArrayLength : 0);
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Make(element, name + "[" + i + "]", parent, depth), i);
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Activator.CreateInstance(type);
            }
            if (IsPlainSerializable(type) && depth < 4 && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerializedFields(type))
                {
                    if (f.GetValue(instance) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        object value = Make(f.FieldType, f.Name, parent, depth + 1);
                        if (value != null)
                        {
                            f.SetValue(instance, value);
                        }
                    }
                }
                return instance;
            }
            return null;
        }

        private static bool IsPlainSerializable(Type type)
        {
            return type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type)
                && !typeof(Object).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;
        }

        #endregion

        #region Copy

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                if (Copyable(f.FieldType))
                {
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
                }
            }
        }

        private static bool Copyable(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return Copyable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return Copyable(type.GetGenericArguments()[0]);
            }
            return IsPlainSerializable(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // A null is returned as null here. Unity's serializer gives a null array, list or
            // [Serializable] class field an empty or fresh value when it copies.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth));
                }
                return list;
            }
            if (depth > 8 || value.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return value;
            }
            object clone = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in SerializedFields(value.GetType()))
            {
                if (Copyable(f.FieldType))
                {
                    f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1));
                }
            }
            return clone;
        }

        #endregion
    }
}
