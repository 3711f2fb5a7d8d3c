// Stand-in for Unity's UnityEngine.JsonUtility: Unity's serialization rules (public and [SerializeField] fields, no properties, [Serializable] nested classes, arrays, List<T>, enums as numbers) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JsonWriterOptions options = new JsonWriterOptions();
            options.Indented = prettyPrint;
            options.IndentSize = 4;
            options.Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, options))
                {
                    WriteObject(w, obj, 0);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            // Any type is created here through its constructor, MonoBehaviour types included,
            // whereas Unity's FromJson rejects MonoBehaviour types and points to
            // FromJsonOverwrite.
            object obj = Activator.CreateInstance(type, true);
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                obj = ReadObject(doc.RootElement, obj);
            }
            return obj;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSupported(f.FieldType)) yield return f;
                }
            }
        }

        static bool IsSupported(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementSupported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementSupported(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
        }

        static bool IsElementSupported(Type t)
        {
            return !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSupported(t);
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                w.WritePropertyName(f.Name);
                WriteValue(w, f.GetValue(obj), f.FieldType, depth);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object value, Type type, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", value is Object && (Object)value ? ((Object)value).GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            if (type == typeof(string))
            {
                w.WriteStringValue((string)value ?? "");
                return;
            }
            if (type == typeof(bool))
            {
                w.WriteBooleanValue((bool)value);
                return;
            }
            if (type.IsEnum)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (type == typeof(float))
            {
                w.WriteRawValue(((float)value).ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            if (type == typeof(double))
            {
                w.WriteRawValue(((double)value).ToString("R", CultureInfo.InvariantCulture));
                return;
            }
            if (type == typeof(char))
            {
                w.WriteNumberValue((int)(char)value);
                return;
            }
            if (type.IsPrimitive)
            {
                w.WriteRawValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                return;
            }
            if (type.IsArray || type.IsGenericType)
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                w.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value)
                    {
                        WriteValue(w, item, element, depth + 1);
                    }
                }
                w.WriteEndArray();
                return;
            }
            // a null serializable class is written as a default one, as Unity does (to a depth of 10)
            if (value == null && depth < 10) value = Activator.CreateInstance(type, true);
            if (value == null)
            {
                w.WriteStartObject();
                w.WriteEndObject();
                return;
            }
            WriteObject(w, value, depth + 1);
        }

        static object ReadObject(JsonElement e, object obj)
        {
            if (e.ValueKind != JsonValueKind.Object) return obj;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                JsonElement v;
                if (!e.TryGetProperty(f.Name, out v)) continue;
                object value;
                if (ReadValue(v, f.FieldType, f.GetValue(obj), out value)) f.SetValue(obj, value);
            }
            return obj;
        }

        static bool ReadValue(JsonElement e, Type type, object existing, out object value)
        {
            value = null;
            if (typeof(Object).IsAssignableFrom(type)) return false;
            switch (e.ValueKind)
            {
                case JsonValueKind.Number:
                    if (type.IsEnum)
                    {
                        value = Enum.ToObject(type, e.GetInt64());
                        return true;
                    }
                    if (!type.IsPrimitive || type == typeof(bool)) return false;
                    if (type == typeof(char))
                    {
                        value = (char)e.GetInt32();
                        return true;
                    }
                    value = Convert.ChangeType(e.GetDouble(), type, CultureInfo.InvariantCulture);
                    if (type != typeof(float) && type != typeof(double))
                    {
                        long l;
                        ulong u;
                        if (e.TryGetInt64(out l)) value = Convert.ChangeType(l, type, CultureInfo.InvariantCulture);
                        else if (e.TryGetUInt64(out u)) value = Convert.ChangeType(u, type, CultureInfo.InvariantCulture);
                    }
                    return true;
                case JsonValueKind.String:
                    if (type == typeof(string))
                    {
                        value = e.GetString();
                        return true;
                    }
                    return false;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    if (type != typeof(bool)) return false;
                    value = e.GetBoolean();
                    return true;
                case JsonValueKind.Array:
                    return ReadArray(e, type, out value);
                case JsonValueKind.Object:
                    if (type.IsPrimitive || type == typeof(string) || type.IsArray || type.IsGenericType) return false;
                    value = ReadObject(e, existing ?? Activator.CreateInstance(type, true));
                    return true;
                default:
                    return false;
            }
        }

        static bool ReadArray(JsonElement e, Type type, out object value)
        {
            value = null;
            Type element;
            if (type.IsArray) element = type.GetElementType();
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) element = type.GetGenericArguments()[0];
            else return false;
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            foreach (JsonElement item in e.EnumerateArray())
            {
                object v;
                if (!ReadValue(item, element, null, out v)) v = element.IsValueType ? Activator.CreateInstance(element) : null;
                items.Add(v);
            }
            if (!type.IsArray)
            {
                value = items;
                return true;
            }
            Array array = Array.CreateInstance(element, items.Count);
            items.CopyTo(array, 0);
            value = array;
            return true;
        }
    }
}
