// Part of the engine stand-in: the host's frame loop (stand-in only; Unity's player loop plays this part).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames in Unity's order: Time, Start, Update, coroutines, Invoke, LateUpdate, render callbacks,
    /// WaitForEndOfFrame coroutines, then the deferred Destroys.
    /// </summary>
    public static class EngineLoop
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public int frame;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static bool initialized;

        public static void Step(float deltaTime = 1f / 60)
        {
            if (!initialized) RunInitializers();
            Time.Advance(deltaTime);
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.destroyed || !mb.awoken || mb.started || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
            RunCoroutines(false);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.time || i.frame >= Time.frameCount || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            Application.RaiseBeforeRender();
            foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                if (camera.enabled) camera.Render();
            RunCoroutines(true);
            // Unity finishes delayed Destroys after the Update loop and before rendering, but here
            // they wait until after the cameras and the WaitForEndOfFrame coroutines, so both
            // still see objects destroyed during this frame.
            foreach (var pending in pendingDestroys.ToArray())
            {
                if (pending.Value > Time.time) continue;
                pendingDestroys.Remove(pending);
                DestroyNow(pending.Key);
            }
        }

        public static void Run(float seconds, float deltaTime = 1f / 60)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / deltaTime));
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        /// <summary>Sends a player message with its value (e.g. OnApplicationFocus, OnApplicationPause) to every active behaviour, as the player does.</summary>
        public static void SendToAll(string message, bool value)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                MethodInfo m = FindMethod(mb.GetType(), message, false);
                if (m != null && !mb.destroyed && mb.isActiveAndEnabled) Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }

        /// <summary>
        /// Ends the play session as leaving play mode does (every object destroyed with OnDisable and OnDestroy),
        /// clears the engine's static state and re-arms the [RuntimeInitializeOnLoadMethod] methods for the next one.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parentValue == null) DestroyNow(go);
            // Objects made by OnDisable/OnDestroy during the teardown end with the session too.
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            initialized = false;
            foreach (Type t in typeof(EngineLoop).Assembly.GetTypes())
            {
                MethodInfo reset = t.GetMethod("ResetState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (reset != null && !t.ContainsGenericParameters) reset.Invoke(null, null);
            }
        }

        static void RunInitializers()
        {
            initialized = true;
            var methods = new List<KeyValuePair<RuntimeInitializeLoadType, MethodInfo>>();
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a != typeof(EngineLoop).Assembly && !a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")) continue;
                foreach (Type t in a.GetTypes())
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attribute != null) methods.Add(new KeyValuePair<RuntimeInitializeLoadType, MethodInfo>(attribute.loadType, m));
                    }
            }
            foreach (var m in methods.Where(m => m.Key == RuntimeInitializeLoadType.BeforeSceneLoad).Concat(methods.Where(m => m.Key == RuntimeInitializeLoadType.AfterSceneLoad)))
                Call(null, m.Value, null);
        }

        internal static IEnumerable<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToArray(); }

        internal static void Register(GameObject go) { objects.Add(go); }

        static MonoBehaviour[] Behaviours()
        {
            return objects.ToArray().Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static MethodInfo FindMethod(Type type, string name, bool parameterless)
        {
            string key = type.FullName + ":" + name + parameterless;
            if (methodCache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= (parameterless ? 0 : 1));
            methodCache[key] = found;
            return found;
        }

        internal static void Call(object target, MethodInfo method, object[] args)
        {
            try { method.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
        }

        internal static void Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, true);
            if (m != null) Call(mb, m, null);
        }

        internal static Component AddComponent(GameObject go, Type type, HashSet<Type> adding)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.transform is RectTransform)) ReplaceTransform(go);
                return go.transform;
            }
            adding.Add(type);
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (require.type != null && !require.type.IsAbstract && !adding.Contains(require.type) && go.GetComponent(require.type) == null)
                    AddComponent(go, require.type, adding);
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.FillNullFields(c, 0);
            c.gameObjectValue = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && go.activeInHierarchy) Awaken(mb);
            return c;
        }

        static void ReplaceTransform(GameObject go)
        {
            Transform old = go.transform;
            var rt = new RectTransform();
            rt.parentValue = old.parentValue;
            if (old.parentValue != null) old.parentValue.children[old.parentValue.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children) child.parentValue = rt;
            rt.children.AddRange(old.children);
            go.SetTransform(rt);
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.localPosition = old.localPosition;
            old.destroyed = true;
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Enable(mb);
        }

        /// <summary>Awake and OnEnable for every behaviour under root that is active and has not woken yet.</summary>
        internal static void Awaken(Transform root)
        {
            foreach (var state in ActiveStates(root))
                if (state.Value)
                    foreach (MonoBehaviour mb in state.Key.components.OfType<MonoBehaviour>().ToArray())
                        if (!mb.awoken && state.Key.activeInHierarchy) Awaken(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.enableCalled) return;
            mb.enableCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(Transform root)
        {
            var states = new List<KeyValuePair<GameObject, bool>>();
            AddStates(root, states);
            return states;
        }

        static void AddStates(Transform t, List<KeyValuePair<GameObject, bool>> states)
        {
            states.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy));
            foreach (Transform child in t.children) AddStates(child, states);
        }

        internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var state in before)
            {
                GameObject go = state.Key;
                if (go.destroyed || go.activeInHierarchy == state.Value) continue;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.destroyed) continue;
                    if (go.activeInHierarchy) Awaken(mb);
                    else if (!go.activeInHierarchy)
                    {
                        Disable(mb);
                        StopAll(mb);
                    }
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var subtree = ActiveStates(go.transform).Select(s => s.Key).ToList();
                foreach (GameObject g in subtree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Disable(mb);
                foreach (GameObject g in subtree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
                    {
                        StopAll(mb);
                        if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                    }
                if (go.transform.parentValue != null) go.transform.parentValue.children.Remove(go.transform);
                foreach (GameObject g in subtree)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component component)
            {
                // Unity also refuses to destroy a Transform, but it logs an error; this stub
                // returns without any message.
                if (component is Transform) return;
                if (component is MonoBehaviour mb)
                {
                    Disable(mb);
                    StopAll(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                bool more;
                try { more = c.routine.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    more = false;
                }
                if (c.done) return;
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object yielded = c.routine.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
                    yielded = c.owner.StartCoroutine(nested);
                if (yielded is Coroutine child)
                {
                    if (child.done) continue;
                    child.waiters.Add(c);
                }
                c.waitingFor = yielded;
                c.yieldFrame = Time.frameCount;
                c.yieldTime = Time.time;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            foreach (Coroutine waiter in c.waiters)
                if (!waiter.done)
                {
                    waiter.waitingFor = null;
                    Advance(waiter);
                }
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)mb).ToArray()) Stop(c);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingFor;
            if (w is Coroutine) return false;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= c.yieldFrame) return false;
            if (w is WaitForSeconds seconds) return Time.time >= c.yieldTime + seconds.seconds;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            if (w is AsyncOperation operation) return operation.isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    Stop(c);
                    continue;
                }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }
    }
}
