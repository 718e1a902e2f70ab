// Stand-in for Unity's UnityEngine.GameObject (engine host program; not rebuilt, plain working replacement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        internal bool asset;   // a prefab (Host.AsPrefab): outside the scene, gets no messages
        internal bool ddol;    // DontDestroyOnLoad (roots only)
        string goName;
        string tagName = "Untagged";
        /// <summary>
        /// Any int is stored in this stub, while Unity's layer setter accepts only 0 to 31 and logs
        /// an error for other values.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            goName = name ?? "";
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            this.components.Add(tr);
            Engine.roots.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal override string GetName() { return goName; }
        internal override void SetName(string value) { goName = value ?? ""; }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }

        /// <summary>
        /// The setter stores any string in this stub, while Unity throws for a tag that is not
        /// defined in the Tag Manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        /// <summary>
        /// This stub compares the strings directly, while Unity reports an error when the tag is
        /// not defined.
        /// </summary>
        public bool CompareTag(string tag) { return tagName == tag; }

        // ---- active state ----
        public bool activeSelf { get { return activeFlag; } }
        public bool activeInHierarchy
        {
            get { return activeFlag && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy); }
        }
        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components) if (type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component[] all = GetComponentsInChildren(type, includeInactive);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            // depth first, self first
            List<Component> list = new List<Component>();
            CollectInChildren(this, type, includeInactive, list);
            return list.ToArray();
        }
        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (Transform child in go.tr.children.ToArray()) CollectInChildren(child.go, type, includeInactive, list);
        }

        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            Component[] all = GetComponentsInParent(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return Cast<T>(GetComponentsInParent(typeof(T), includeInactive)); }
        public Component[] GetComponentsInParent(Type type, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            for (Transform t = tr; t != null; t = t.parentTr)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        static T[] Cast<T>(Component[] all)
        {
            T[] result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)(object)all[i];
            return result;
        }

        // ---- search (active scene objects only) ----
        /// <summary>Finds an active object by name; "a/b" matches an object b whose parent is a
        /// (anywhere), "/a/b" starts at a root.</summary>
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects(false))
                if (MatchesPath(go, parts, fromRoot)) return go;
            return null;
        }
        static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
        {
            Transform t = go.tr;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.go.name != parts[i]) return false;
                t = t.parentTr;
            }
            return !fromRoot || t == null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> list = new List<GameObject>();
            // An undefined tag gives an empty array in this stub, unlike Unity, which throws.
            foreach (GameObject go in Engine.SceneObjects(false)) if (go.tagName == tag) list.Add(go);
            return list.ToArray();
        }
    }
}
