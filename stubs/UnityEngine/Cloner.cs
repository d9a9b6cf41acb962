// Plain stand-in for what Unity's Instantiate does through serialization: the hierarchy is copied
// with new components (so field initialisers run), then each component's serialized fields are
// copied (public or [SerializeField], not static/readonly/[NonSerialized], base classes too).
// References to objects inside the copied hierarchy point at their copies, arrays and Lists are
// copied, [Serializable] plain classes are copied by value; Dictionaries, delegates and other
// types Unity does not serialize keep the new component's own value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>Implements Object.Instantiate.</summary>
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private sealed class RefComparer : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
            if ((object)source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<Component> pairs = new List<Component>();
            GameObject rootCopy = CopyTree(source, null, map, pairs);
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map);
            }
            rootCopy.name = source.name + "(Clone)";
            Transform t = rootCopy.transform;
            t.localPosition = position ?? source.transform.position;
            t.localRotation = rotation ?? source.transform.rotation;
            t.localScale = source.transform.localScale;
            if (rootCopy.activeInHierarchy)
            {
                Lifecycle.SetHierarchyActive(rootCopy, true);
            }
            return map[original];
        }

        /// <summary>Creates the copy's objects and components (no messages yet), recording source/copy pairs.</summary>
        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.activeFlag = source.activeFlag;
            go.layer = source.layer;
            go.tag = source.tag;
            if (parent != null)
            {
                EngineLoop.roots.Remove(go);
                go.isAsset = parent.gameObjectRef.isAsset;
                go.transform.parentRef = parent;
                parent.children.Add(go.transform);
            }
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c.isDestroyed)
                {
                    continue;
                }
                Component copy = c is Transform ? go.transform : Lifecycle.CreateComponent(go, c.GetType());
                map[c] = copy;
                pairs.Add(c);
                pairs.Add(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                if (!child.isDestroyed)
                {
                    CopyTree(child.gameObjectRef, go.transform, map, pairs);
                }
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, 0));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType, true);
        }

        /// <summary>Unity's rule: primitives, strings, enums, engine objects and structs, [Serializable] classes, and arrays or Lists of these.</summary>
        private static bool IsSerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
            }
            if (t.IsGenericType)
            {
                // List<T> is the only generic type accepted here, so a field whose type is a
                // [Serializable] generic class is not copied and keeps the new component's own
                // value. Unity serializes fields of such generic classes.
                return allowCollection && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return true;
            }
            bool system = t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal);
            return t.IsSerializable && !system && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            // A null plain-class value stays null in the copy here. Unity's serializer cannot
            // store null for a [Serializable] class, so in Unity the copy gets a new instance with
            // default field values instead.
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || (type.IsValueType && type.Namespace == "UnityEngine"))
            {
                return value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), element, map, depth), i);
                }
                return copy;
            }
            if (type.IsGenericType)
            {
                Type element = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, element, map, depth));
                }
                return copy;
            }
            if (depth >= 10)
            {
                return null;
            }
            object plain = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? FormatterServices.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(FieldFlags))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(plain, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
                    }
                }
            }
            return plain;
        }
    }
}
