// Part of the engine stand-in: Object, GameObject, Component, Behaviour, ScriptableObject and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        static int nextInstanceId;
        readonly int instanceId = ++nextInstanceId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set
            {
                if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value;
                else objectName = value;
            }
        }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t);
        }


        /// <summary>
        /// The body is empty, so the target gets no special treatment here. In Unity,
        /// DontDestroyOnLoad keeps a root object and its hierarchy alive when a new scene is
        /// loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Clone(original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
        {
            T clone = (T)Cloner.Clone(original, parent, false);
            Transform t = clone is GameObject g ? g.transform : (clone as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in EngineLoop.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && c) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        Transform transformValue;

        /// <summary>
        /// This stub accepts any string as a tag, and CompareTag below just compares strings. Unity
        /// throws when setting a tag that is not defined in its tag manager, and reports an error
        /// when comparing against one.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here, whereas Unity only accepts layers 0 to 31 and reports an error
        /// for any other value.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components) : this(name, components.Any(t => typeof(RectTransform).IsAssignableFrom(t)))
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            SetTransform(rectTransform ? new RectTransform() : new Transform());
            EngineLoop.Register(this);
        }

        internal void SetTransform(Transform t)
        {
            t.gameObjectValue = this;
            if (transformValue != null) components[components.IndexOf(transformValue)] = t;
            else components.Insert(0, t);
            transformValue = t;
        }

        public Transform transform { get { return transformValue; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelfValue && (transformValue.parentValue == null || transformValue.parentValue.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            var before = EngineLoop.ActiveStates(transformValue);
            activeSelfValue = value;
            EngineLoop.ApplyActiveChanges(before);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType) { return EngineLoop.AddComponent(this, componentType, new HashSet<Type>()); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            if (!includeInactive && !activeInHierarchy) return found.ToArray();
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transformValue.children.ToArray())
                found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        /// <summary>
        /// The walk up the parents never checks activeInHierarchy, so components on inactive
        /// objects can be returned. Unity's GetComponentInParent without includeInactive only
        /// returns components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformValue; t != null; t = t.parentValue)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && !o)) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName, false);
                if (m == null || mb.destroyed) continue;
                received = true;
                EngineLoop.Call(mb, m, m.GetParameters().Length == 0 ? null : new object[] { null });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject gameObjectValue;

        public GameObject gameObject { get { return gameObjectValue; } }
        public Transform transform { get { return gameObjectValue.transform; } }
        public string tag { get { return gameObjectValue.tag; } set { gameObjectValue.tag = value; } }

        public bool CompareTag(string tag) { return gameObjectValue.CompareTag(tag); }
        public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectValue.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObjectValue.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            gameObjectValue.SendMessage(methodName, options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy)
                {
                    if (value) EngineLoop.Enable(mb);
                    else EngineLoop.Disable(mb);
                }
            }
        }

        /// <summary>For a MonoBehaviour, true from its OnEnable until its OnDisable, as in Unity.</summary>
        public bool isActiveAndEnabled { get { return this is MonoBehaviour mb ? mb.enableCalled : m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Cloner.FillNullFields(so, 0);
            so.name = "";
            return so;
        }
    }

    /// <summary>Instantiate: clones a hierarchy and the fields Unity serializes, remapping inner references.</summary>
    static class Cloner
    {
        /// <summary>
        /// A null original reaches original.GetType() below and throws NullReferenceException in
        /// this stub, while Unity throws ArgumentException for a null original.
        /// </summary>
        public static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject root = original is GameObject g ? g : (original as Component)?.gameObject;
            if (root == null)
            {
                var fresh = (Object)Activator.CreateInstance(original.GetType(), true);
                // For an object outside any hierarchy, every instance field below Object is copied
                // by reference, private and non-serialized ones included. Unity's Instantiate goes
                // through its serializer instead: it copies only serialized fields and deep-copies
                // serializable class, list and array values.
                foreach (FieldInfo f in AllFields(original.GetType()))
                    if (f.DeclaringType != typeof(Object)) f.SetValue(fresh, f.GetValue(original));
                fresh.name = original.name + "(Clone)";
                return fresh;
            }
            var map = new Dictionary<Object, Object>();
            GameObject cloneRoot = CloneObjects(root, map);
            cloneRoot.name = root.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component) CopySerialized(pair.Key, pair.Value, map, 0);
            foreach (var pair in map.ToArray())
                if (pair.Key is Transform t) LinkChildren(t, (Transform)pair.Value, map);
            if (parent != null) cloneRoot.transform.SetParent(parent, worldPositionStays);
            EngineLoop.Awaken(cloneRoot.transform);
            return map[original];
        }

        static GameObject CloneObjects(GameObject original, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(original.name, original.transform is RectTransform);
            clone.tag = original.tag;
            clone.layer = original.layer;
            clone.activeSelfValue = original.activeSelfValue;
            map[original] = clone;
            map[original.transform] = clone.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectValue = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in original.transform.children)
                CloneObjects(child.gameObject, map);
            return clone;
        }

        static void LinkChildren(Transform original, Transform clone, Dictionary<Object, Object> map)
        {
            foreach (Transform child in original.children)
            {
                var c = (Transform)map[child];
                c.parentValue = clone;
                clone.children.Add(c);
            }
        }

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

#pragma warning disable SYSLIB0050 // the [Serializable] flag is what Unity's serializer reads
        static bool SerializableType(Type t) { return (t.Attributes & TypeAttributes.Serializable) != 0 || t.IsArray || t.IsEnum; }
#pragma warning restore SYSLIB0050

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        static void CopySerialized(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in AllFields(from.GetType()))
            {
                if (!IsSerialized(f)) continue;
                object value = f.GetValue(from);
                if (CopyValue(value, f.FieldType, map, depth, out object copy)) f.SetValue(to, copy);
            }
        }

        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            // A null string, array, List or [Serializable] class field is copied as null here.
            // Unity's serializer gives the clone an empty string, an empty collection or a new
            // instance instead.
            if (value == null) return typeof(Object).IsAssignableFrom(type) || type.IsArray || SerializableType(type);
            Type vt = value.GetType();
            if (value is Object o) { copy = map.TryGetValue(o, out Object mapped) ? mapped : o; return true; }
            if (vt.IsPrimitive || vt.IsEnum || value is string || value is decimal) return true;
            if (depth > 10) return false;
            if (vt.IsArray)
            {
                var source = (Array)value;
                Type element = vt.GetElementType();
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                    if (CopyValue(source.GetValue(i), element, map, depth + 1, out object item)) array.SetValue(item, i);
                copy = array;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = vt.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(vt);
                foreach (object entry in (IList)value)
                    list.Add(CopyValue(entry, element, map, depth + 1, out object item) ? item : null);
                copy = list;
                return true;
            }
            if (!SerializableType(vt) || typeof(Delegate).IsAssignableFrom(vt)) return false;
            if (vt.IsValueType && vt.Namespace == "UnityEngine") return true;
            // The new object is built from the value's runtime type, so a subclass instance in a
            // field declared as its base class keeps its subclass here. Unity's serializer,
            // without SerializeReference, recreates it as the declared field type.
            object target = vt.IsValueType ? Activator.CreateInstance(vt) : CreateSerializable(vt);
            CopySerialized(value, target, map, depth + 1);
            copy = target;
            return true;
        }

        /// <summary>Unity's serializer leaves no serialized string, list, array or [Serializable] class field null.</summary>
        internal static void FillNullFields(object target, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in AllFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (!IsSerialized(f) || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && SerializableType(t) && !typeof(Delegate).IsAssignableFrom(t))
                {
                    object value = CreateSerializable(t);
                    FillNullFields(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static object CreateSerializable(Type type)
        {
            try { return Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
        }
    }
}
