// Part of the engine stand-in: persistence (PlayerPrefs in memory, JsonUtility).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    // Each key keeps the type it was last set with; a getter of another type sees the default.
    public class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in this static in-memory dictionary and are lost when the process
        /// ends, unlike Unity, which writes PlayerPrefs to storage on the device so that they
        /// survive a restart.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }

        public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0f; }

        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }

        public static void SetInt(string key, int value) { prefs[key] = value; }

        public static void SetFloat(string key, float value) { prefs[key] = value; }

        public static void SetString(string key, string value) { prefs[key] = value; }

        internal static void ResetState() { prefs.Clear(); }
    }

    // Unity's serializer rules: public and [SerializeField] instance fields (not [NonSerialized],
    // static, const or readonly), in declaration order, base class first; primitives, enums (as
    // numbers), strings, Unity structs, [Serializable] classes/structs (a null class is written as a
    // default instance), and one-dimensional arrays and List<T> of those. Properties are not
    // serialized. Object references are written as {"instanceID":n} and not resolved on reading.
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly Assembly engine = typeof(JsonUtility).Assembly;

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            if (IsComposite(obj.GetType(), true)) WriteObject(sb, obj, 0);
            else sb.Append("{}");
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException("type");
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (!IsComposite(type, true)) throw new ArgumentException("Cannot deserialize JSON to a value of type '" + type.Name + "'.");
            JsonObject node = Parse(json);
            object target = New(type);
            ReadObject(node, target, 0);
            return target;
        }

        static JsonObject Parse(string json)
        {
            try
            {
                JsonNode node = JsonNode.Parse(json);
                if (node is JsonObject o) return o;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            throw new ArgumentException("JSON must represent an object type.");
        }

        // --- what is serialized ---

        static bool IsComposite(Type t, bool topLevel)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsAbstract || t.IsInterface) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            if (topLevel || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == engine && t.IsValueType) return true;
            if (t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) return true;
            if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && IsSerializable(element);
            return IsComposite(t, false);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : typeof(void);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static List<FieldInfo> Fields(Type type)
        {
            var chain = new List<Type>();
            bool engineObject = typeof(Object).IsAssignableFrom(type);
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                if (engineObject && t.Assembly == engine) break;
                chain.Insert(0, t);
            }
            var fields = new List<FieldInfo>();
            foreach (Type t in chain)
            {
                var declared = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .OrderBy(f => f.MetadataToken);
                foreach (FieldInfo f in declared)
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) fields.Add(f);
                }
            }
            return fields;
        }

        static object New(Type t)
        {
            if (t == typeof(string)) return "";
            if (t.IsValueType) return Activator.CreateInstance(t);
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // --- writing ---

        static void WriteObject(StringBuilder sb, object obj, int depth)
        {
            sb.Append('{');
            bool first = true;
            if (depth <= MaxDepth)
            {
                foreach (FieldInfo f in Fields(obj.GetType()))
                {
                    if (!first) sb.Append(',');
                    first = false;
                    WriteString(sb, f.Name);
                    sb.Append(':');
                    WriteValue(sb, f.GetValue(obj), f.FieldType, depth + 1);
                }
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type t, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                var o = value as Object;
                sb.Append("{\"instanceID\":").Append(o != null ? o.GetInstanceID() : 0).Append('}');
            }
            else if (t == typeof(string)) WriteString(sb, (string)value ?? "");
            else if (t == typeof(bool)) sb.Append((bool)value ? "true" : "false");
            else if (t == typeof(float)) WriteReal(sb, (float)value, ((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(double)) WriteReal(sb, (double)value, ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (t == typeof(char)) sb.Append((int)(char)value);
            else if (t.IsEnum) sb.Append(Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(t)), CultureInfo.InvariantCulture));
            else if (t.IsPrimitive) sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else if (ElementType(t) != null)
            {
                Type element = ElementType(t);
                sb.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first) sb.Append(',');
                        first = false;
                        WriteValue(sb, item, element, depth);
                    }
                }
                sb.Append(']');
            }
            else WriteObject(sb, value ?? New(t), depth);
        }

        static void WriteReal(StringBuilder sb, double value, string text)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) WriteString(sb, text);
            else sb.Append(text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? text + ".0" : text);
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // --- reading: fields missing from the JSON keep the value the constructor gave them ---

        static void ReadObject(JsonObject node, object target, int depth)
        {
            if (depth > MaxDepth) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!node.TryGetPropertyValue(f.Name, out JsonNode value) || value == null) continue;
                f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target), depth + 1));
            }
        }

        static object ReadValue(JsonNode node, Type t, object current, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t == typeof(string)) return node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : current;
            if (t == typeof(bool))
                return node.GetValueKind() == JsonValueKind.True || (node.GetValueKind() == JsonValueKind.Number && node.GetValue<double>() != 0);
            if (t == typeof(float) || t == typeof(double))
            {
                double d = node.GetValueKind() == JsonValueKind.String
                    ? double.Parse(node.GetValue<string>(), CultureInfo.InvariantCulture)
                    : node.GetValue<double>();
                return t == typeof(float) ? (object)(float)d : d;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                JsonElement e = node.GetValue<JsonElement>();
                object number = e.TryGetInt64(out long l) ? (object)l : (long)e.GetDouble();
                if (t.IsEnum) return Enum.ToObject(t, number);
                return Convert.ChangeType(number, t, CultureInfo.InvariantCulture);
            }
            Type element = ElementType(t);
            if (element != null)
            {
                var items = new List<object>();
                if (node is JsonArray array)
                    foreach (JsonNode item in array)
                        if (item != null) items.Add(ReadValue(item, element, null, depth));
                if (t.IsArray)
                {
                    Array result = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) result.SetValue(items[i], i);
                    return result;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            object target = current ?? New(t);
            if (node is JsonObject o) ReadObject(o, target, depth);
            return target;
        }
    }
}
