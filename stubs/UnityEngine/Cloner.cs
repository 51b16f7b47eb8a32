// Stand-in for the Unity engine's serialization rules and Object.Instantiate cloning (UnityEngine); internal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // The fields the engine serializes: public or [SerializeField], not static, readonly, [NonSerialized],
        // and of a serializable type; base classes' private ones too, base class first.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (s_Fields)
            {
                if (s_Fields.TryGetValue(type, out var res)) return res;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly
                            && !f.IsDefined(typeof(NonSerializedAttribute)) && IsSerializable(f.FieldType)));
                return s_Fields[type] = list.ToArray();
            }
        }

        internal static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t, bool element = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            var e = ElementType(t);
            if (e != null) return !element && (!t.IsArray || t.GetArrayRank() == 1) && IsSerializable(e, true);
            if (typeof(Delegate).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract
                || t.IsGenericTypeDefinition || t == typeof(object)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        internal static object New(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // As the engine loads an object: serializable fields that are null get an empty value.
        internal static void FillNulls(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(t)) continue;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsValueType ? null : New(t);
                if (v == null) continue;
                if (ElementType(t) == null && !(v is string)) FillNulls(v, depth + 1);
                f.SetValue(obj, v);
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Serialization.New(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = Build(srcGo, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            var t = root.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            else t.position = srcGo.m_Transform.position;
            EngineHost.SetOwner(root, parent != null ? parent.m_GameObject.m_Owner : GameObject.Owner.Scene);
            EngineHost.Activate(root);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, GameObject.Owner.Asset, src.m_Transform is RectTransform) { m_ActiveSelf = src.m_ActiveSelf, tag = src.tag };
            map[src] = go;
            map[src.m_Transform] = go.m_Transform;
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var cc = (Component)Serialization.New(c.GetType());
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                map[c] = cc;
            }
            foreach (var ch in src.m_Transform.m_Children)
            {
                var cg = Build(ch.m_GameObject, map);
                cg.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cg.m_Transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var f in Serialization.Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            // A null value comes back as null, even in a field of a plain serializable class,
            // whereas Unity's serializer-based cloning gives such a field a new empty instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList l && Serialization.ElementType(t) != null)
            {
                var nl = (IList)Serialization.New(t);
                foreach (var x in l) nl.Add(Copy(x, map, depth));
                return nl;
            }
            if (depth > 7) return t.IsValueType ? v : null;
            var n = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : Serialization.New(t);
            // A struct first gets all of its fields, serialized or not, and then CopyFields copies
            // the serialized ones again; Unity's clone carries over only the serialized fields.
            if (t.IsValueType) foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(n, f.GetValue(v));
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
