// Stand-in for Unity's engine core (player loop, object registry, messages, coroutines, scene loading); engine host program, not rebuilt, plain working replacement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's state and its frame loop; driven through Host.</summary>
    internal static class Engine
    {
        internal const float FrameStep = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();   // scene and DontDestroyOnLoad roots, in order
        internal static readonly List<GameObject> assets = new List<GameObject>();  // prefab roots (Host.AsPrefab)
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        sealed class PendingDestroy { internal Object obj; internal double time; }
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        internal sealed class SceneEntry { internal string name; internal Action build; }
        internal static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        internal static int activeScene = -1;
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;

        internal static bool building;     // a scene's build action is running: no Awake/OnEnable yet
        static bool inEndOfFrame;

        internal sealed class InvokeCall
        {
            internal MonoBehaviour target;
            internal string method;
            internal double time;
            internal int frame;
        }

        internal static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) MarkDestroyed(go);
            foreach (GameObject go in assets.ToArray()) MarkDestroyed(go);
            roots.Clear(); assets.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            scenes.Clear();
            activeScene = -1; pendingScene = -1; pendingOperation = null;
            building = false; inEndOfFrame = false;
            Time.Reset();
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Subtree(go, true))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
        }

        // ---- hierarchy helpers ----

        /// <summary>The object and its descendants, depth first, self first.</summary>
        internal static List<GameObject> Subtree(GameObject go, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(go, includeInactive, list);
            return list;
        }
        static void AddSubtree(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (!includeInactive && !go.activeSelf) return;
            list.Add(go);
            foreach (Transform c in go.tr.children) AddSubtree(c.go, includeInactive, list);
        }

        /// <summary>Scene roots first, then DontDestroyOnLoad roots.</summary>
        internal static List<GameObject> OrderedRoots()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in roots) if (!go.ddol) list.Add(go);
            foreach (GameObject go in roots) if (go.ddol) list.Add(go);
            return list;
        }

        /// <summary>Every scene object in hierarchy order (active ones only unless asked).</summary>
        internal static List<GameObject> SceneObjects(bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in OrderedRoots()) AddSubtree(go, includeInactive, list);
            return list;
        }

        internal static GameObject GameObjectOf(Object o)
        {
            GameObject go = o as GameObject;
            if (go != null) return go;
            Component c = o as Component;
            return c != null ? c.go : null;
        }

        internal static void Detach(Transform t)
        {
            if (t.parentTr != null) t.parentTr.children.Remove(t);
            else { roots.Remove(t.go); assets.Remove(t.go); }
            t.parentTr = null;
        }

        internal static void SetAssetFlag(GameObject go, bool asset)
        {
            foreach (GameObject g in Subtree(go, true)) g.asset = asset;
        }

        internal static int RootSiblingIndex(GameObject go)
        {
            int i = roots.IndexOf(go);
            return i >= 0 ? i : assets.IndexOf(go);
        }
        internal static void SetRootSiblingIndex(GameObject go, int index)
        {
            if (!roots.Remove(go)) return;
            roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), go);
        }

        internal static void MakeAsset(GameObject go)
        {
            Detach(go.tr);
            SetAssetFlag(go, true);
            go.ddol = false;
            assets.Add(go);
        }

        // ---- components and messages ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type that can be added.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.tr is RectTransform)) return ReplaceTransform(go);
                return type.IsInstanceOfType(go.tr) ? go.tr : null;
            }
            AddRequired(go, type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                behaviours.Add(mb);
                if (!building && !go.asset && go.activeInHierarchy) Activate(mb);
            }
            return c;
        }

        static void AddRequired(GameObject go, Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (t == null) continue;
                    if (t == typeof(RectTransform)) { if (!(go.tr is RectTransform)) ReplaceTransform(go); }
                    else if (!t.IsAbstract && go.GetComponent(t) == null) AddComponent(go, t);
                }
        }

        /// <summary>A GameObject made by the UI code gets a RectTransform in place of its Transform.</summary>
        static RectTransform ReplaceTransform(GameObject go)
        {
            Transform old = go.tr;
            Vector3 local = old.localPosition;
            RectTransform rt = new RectTransform();
            rt.go = go;
            rt.CopyFrom(old);
            rt.parentTr = old.parentTr;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children) { child.parentTr = rt; rt.children.Add(child); }
            old.children.Clear();
            go.components[0] = rt;
            go.tr = rt;
            old.destroyed = true;
            rt.localPosition = local;
            return rt;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>A parameterless method of that name, public or not, declared by the type or a base.</summary>
        static MethodInfo FindMessage(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!messageCache.TryGetValue(type, out byName)) messageCache[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            if (byName.TryGetValue(name, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            byName[name] = m;
            return m;
        }

        /// <summary>Calls a message; an exception is logged (as Unity) and the loop goes on.</summary>
        internal static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null) return null;
            return Call(mb, m, null);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, mb); }
            return null;
        }

        /// <summary>Invoke: the parameterless method of that name.</summary>
        static void CallByName(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMessage(mb.GetType(), name);
            if (m != null) Call(mb, m, null);
            else Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
        }

        /// <summary>Awake (once) and OnEnable (when enabled) for a behaviour on an active object.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabledFlag && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>SetActive or SetParent changed the object's activeInHierarchy.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building || go.asset) return;
            List<GameObject> tree = new List<GameObject> { go };
            foreach (Transform c in go.tr.children) AddSubtree(c.go, false, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null) continue;
                    if (nowActive) { if (g.activeInHierarchy) Activate(mb); }
                    else if (!g.activeInHierarchy)
                    {
                        Disable(mb);
                        StopCoroutines(mb, co => true);   // deactivating stops the object's coroutines
                    }
                }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (building || mb.go.asset || !mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.enabledFlag) Activate(mb);
            else Disable(mb);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroys.Add(new PendingDestroy { obj = obj, time = Time.now + delay });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c == null) { obj.destroyed = true; return; }
            if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !c.go.asset)
            {
                Disable(mb);
                if (mb.awoken) Send(mb, "OnDestroy");
            }
            c.go.components.RemoveAll(x => ReferenceEquals(x, c));
            Forget(c);
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Subtree(go, true);
            if (!go.asset)
            {
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour) Disable((MonoBehaviour)c);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Send((MonoBehaviour)c, "OnDestroy");
            }
            if (go.tr.parentTr != null || roots.Contains(go) || assets.Contains(go)) Detach(go.tr);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components) Forget(c);
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb, co => true);
            invokes.RemoveAll(i => ReferenceEquals(i.target, mb));
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && !co.done && match(co)) co.done = true;
        }

        /// <summary>Runs the coroutine to its next yield. A yielded IEnumerator runs nested at once.</summary>
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.owner);
                    Finish(co);
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null) { co.stack.Push(nested); continue; }
                SetWait(co, y);
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (Coroutine other in coroutines.ToArray())
                if (!other.done && other.wait == Coroutine.Wait.Coroutine && other.waitFor == co)
                {
                    other.wait = Coroutine.Wait.None;
                    Step(other);
                }
        }

        static void SetWait(Coroutine co, object y)
        {
            int f = Time.frames;
            co.readyFrame = f + 1;
            if (y is WaitForSeconds) { co.wait = Coroutine.Wait.Seconds; co.until = Time.now + ((WaitForSeconds)y).seconds; }
            else if (y is WaitForEndOfFrame) { co.wait = Coroutine.Wait.EndOfFrame; co.readyFrame = inEndOfFrame ? f + 1 : f; }
            else if (y is WaitForFixedUpdate) co.wait = Coroutine.Wait.Fixed;
            else if (y is Coroutine && !((Coroutine)y).done) { co.wait = Coroutine.Wait.Coroutine; co.waitFor = (Coroutine)y; }
            else if (y is AsyncOperation) { co.wait = Coroutine.Wait.Operation; co.operation = (AsyncOperation)y; }
            else co.wait = Coroutine.Wait.Frame;
        }

        static bool Ready(Coroutine co, Coroutine.Wait phase)
        {
            const double eps = 1e-6;
            int f = Time.frames;
            switch (co.wait)
            {
                case Coroutine.Wait.Frame: return phase == Coroutine.Wait.Frame && f >= co.readyFrame;
                case Coroutine.Wait.Seconds: return phase == Coroutine.Wait.Frame && f >= co.readyFrame && Time.now + eps >= co.until;
                case Coroutine.Wait.Coroutine: return phase == Coroutine.Wait.Frame && co.waitFor.done;
                case Coroutine.Wait.Operation: return phase == Coroutine.Wait.Frame && co.operation.done;
                case Coroutine.Wait.Fixed: return phase == Coroutine.Wait.Fixed && f >= co.readyFrame;
                case Coroutine.Wait.EndOfFrame: return phase == Coroutine.Wait.EndOfFrame && f >= co.readyFrame;
            }
            return false;
        }

        /// <summary>Resumes the coroutines whose wait ends in this phase (Frame, Fixed or EndOfFrame).</summary>
        static void Resume(Coroutine.Wait phase)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (!Ready(co, phase)) continue;
                co.wait = Coroutine.Wait.None;
                Step(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new InvokeCall { target = target, method = method, time = Time.now + time, frame = Time.frames });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (!invokes.Contains(call) || Time.frames <= call.frame || Time.now + 1e-6 < call.time) continue;
                invokes.Remove(call);
                if (!call.target.destroyed) CallByName(call.target, call.method);
            }
        }

        // ---- frame loop ----

        internal static event Action AfterUpdate;
        internal static void RaiseAfterUpdate()
        {
            if (AfterUpdate == null) return;
            foreach (Action handler in AfterUpdate.GetInvocationList())
            {
                try { handler(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb.enabledFlag && !mb.go.asset && mb.go.activeInHierarchy;
        }

        static void SendAll(string message)
        {
            // Behaviours get each message in the order they were added to the list; Unity sets no
            // order between scripts unless execution order settings give one.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Runs(mb)) Send(mb, message);
        }

        static void StartPending()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.started || !mb.awoken || mb.destroyed || !mb.enabledFlag || mb.go.asset || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    IEnumerator routine = Send(mb, "Start") as IEnumerator;
                    if (routine != null && !mb.destroyed) StartCoroutine(mb, routine);
                }
                if (!any) break;
            }
        }

        internal static void Frame()
        {
            Time.Advance();
            Input.BeginFrame();
            StartPending();
            // FixedUpdate runs exactly once per Frame here, whereas Unity runs it on its own fixed
            // timestep, zero or several times in a frame depending on the frame's length.
            SendAll("FixedUpdate");
            Resume(Coroutine.Wait.Fixed);
            SendAll("Update");
            RunInvokes();
            Resume(Coroutine.Wait.Frame);
            RaiseAfterUpdate();
            SendAll("LateUpdate");

            inEndOfFrame = true;
            Resume(Coroutine.Wait.EndOfFrame);
            RunDestroys();
            // A requested load runs at the end of this frame and its AsyncOperation is marked done
            // at once; in Unity an asynchronous load can take several frames to finish.
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                AsyncOperation op = pendingOperation;
                pendingScene = -1;
                pendingOperation = null;
                LoadNow(index);
                if (op != null) op.done = true;
            }
            inEndOfFrame = false;

            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunDestroys()
        {
            foreach (PendingDestroy d in destroys.ToArray())
            {
                if (Time.now + 1e-6 < d.time) continue;
                destroys.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name)
        {
            for (int i = 0; i < scenes.Count; i++) if (scenes[i].name == name) return i;
            return -1;
        }

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            pendingScene = index;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        /// <summary>Replaces the scene: old objects destroyed (except DontDestroyOnLoad ones), the
        /// build action runs, then Awake+OnEnable of all objects in hierarchy order.</summary>
        internal static void LoadNow(int index)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.ddol) DestroyGameObject(go);
            activeScene = index;
            building = true;
            try { if (scenes[index].build != null) scenes[index].build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building = false; }
            // Awake and OnEnable go object by object in hierarchy order, so scripts on earlier
            // objects run before later ones are awake; Unity guarantees no such order between
            // objects of a loading scene.
            foreach (GameObject go in SceneObjects(false))
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && go.activeInHierarchy) Activate(mb);
                }
        }
    }
}
