// Stand-in for Unity's Object.Instantiate copying (engine host program; not rebuilt, plain working replacement).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Deep copy of a GameObject tree. Every instance field of the scripts is copied (fields marked
    /// [NonSerialized] keep their initial value): references to objects or components inside the
    /// copied tree point at the copies, also inside arrays, List&lt;T&gt; and [Serializable] classes
    /// (which are copied too); delegates whose target is in the tree are bound to the copy; other
    /// references are shared. The copy's Awake/OnEnable run at once (when active), Start next frame.
    /// </summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = Engine.GameObjectOf(original);
            if (src == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(src, map, sources);
            copy.name = src.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, (Component)map[c], map);

            if (parent != null) copy.tr.SetParent(parent, worldPositionStays);
            else
            {
                copy.tr.rotation = src.tr.rotation;
                copy.tr.position = src.tr.position;
            }
            if (position.HasValue) copy.tr.position = position.Value;
            if (rotation.HasValue) copy.tr.rotation = rotation.Value;

            if (!Engine.building && !copy.asset && copy.activeInHierarchy)
                foreach (GameObject g in Engine.Subtree(copy, false))
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && g.activeInHierarchy) Engine.Activate(mb);
                    }
            return original is GameObject ? copy : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            for (Type t = original.GetType(); t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, f.GetValue(original));
            copy.id = Object.NewId();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>New objects and components (no messages), transform values and the hierarchy.</summary>
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = src.tr is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            dst.activeFlag = src.activeFlag;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.tr.CopyFrom(src.tr);
            map[src] = dst;
            map[src.tr] = dst.tr;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = dst;
                dst.components.Add(n);
                if (c is Behaviour) ((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
                if (n is MonoBehaviour) Engine.behaviours.Add((MonoBehaviour)n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject childCopy = CopyTree(child.go, map, sources);
                Engine.Detach(childCopy.tr);
                childCopy.tr.parentTr = dst.tr;
                dst.tr.children.Add(childCopy.tr);
            }
            return dst;
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            // Every instance field declared below the engine base types is copied, private ones
            // included. Unity's Instantiate copies only the fields its serializer keeps (public or
            // [SerializeField], of serializable types), so there the copy's other private fields
            // keep their initial values, while here they take the original's.
            for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!Skipped(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static bool Skipped(FieldInfo f) { return f.IsDefined(typeof(NonSerializedAttribute), false); }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsValueType || v is string) return v;
            object existing;
            if (map.TryGetValue(v, out existing)) return existing;
            if (v is Object) return v;                        // outside the copied tree: shared
            Delegate d = v as Delegate;
            // Unity does not serialize plain C# delegates, so its copies start without them; here
            // they are carried over, and any part whose target lies in the copied tree is bound to
            // that target's copy.
            if (d != null) return Rebind(d, map);
            Array array = v as Array;
            if (array != null)
            {
                Array a = Array.CreateInstance(t.GetElementType(), array.Length);
                map[v] = a;
                for (int i = 0; i < array.Length; i++) a.SetValue(CopyValue(array.GetValue(i), map), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System")))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                for (Type b = t; b != null; b = b.BaseType)
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, Skipped(f) ? f.GetValue(v) : CopyValue(f.GetValue(v), map));
                return copy;
            }
            // Anything else, such as a Dictionary or a class without [Serializable], is shared
            // with the original; Unity does not serialize such types, so its copy would hold what
            // the field initializer set instead.
            return v;
        }

        static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                object target;
                Delegate p = part.Target != null && map.TryGetValue(part.Target, out target)
                    ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                    : part;
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
