// Plain stand-in for the Unity engine (UnityEngine): JsonUtility over public and [SerializeField] fields, with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                Write(w, obj, obj.GetType());
            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// Creates any type through Activator, a MonoBehaviour or ScriptableObject included, unlike
        /// Unity, which refuses to deserialize into new instances of those types.
        /// </summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            using (var doc = JsonDocument.Parse(json))
                return (T)Read(doc.RootElement, typeof(T), null);
        }

        // Fields missing from the json keep their current values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            using (var doc = JsonDocument.Parse(json))
                Read(doc.RootElement, objectToOverwrite.GetType(), objectToOverwrite);
        }

        // Serialized fields, as Unity picks them: public or [SerializeField], not static/readonly/[NonSerialized],
        // declared in the game's own types (the engine's base classes add none).
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && (t.Assembly != typeof(JsonUtility).Assembly || t.IsValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Supported(f.FieldType))
                        yield return f;
        }

        static bool Supported(Type t)
        {
            // The recursion lets arrays or lists of arrays or lists through, unlike Unity, which
            // does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Supported(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Supported(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine")
                || (!typeof(Object).IsAssignableFrom(t) && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface);
        }

        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];

        static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (type == typeof(string)) w.WriteStringValue((string)value ?? "");
            else if (type == typeof(bool)) w.WriteBooleanValue((bool)value);
            else if (type.IsEnum) w.WriteNumberValue(Convert.ToInt64(value));
            else if (type == typeof(float)) w.WriteNumberValue((float)value);
            else if (type == typeof(double)) w.WriteNumberValue((double)value);
            else if (type == typeof(ulong)) w.WriteNumberValue((ulong)value);
            else if (type == typeof(char)) w.WriteNumberValue((char)value);
            else if (type.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(value));
            else if (typeof(IList).IsAssignableFrom(type))
            {
                w.WriteStartArray();
                if (value != null) foreach (var item in (IList)value) Write(w, item, ElementType(type));
                w.WriteEndArray();
            }
            else
            {
                w.WriteStartObject();
                value = value ?? Activator.CreateInstance(type, true);
                foreach (var f in Fields(type))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(value), f.FieldType);
                }
                w.WriteEndObject();
            }
        }

        static object Read(JsonElement e, Type type, object current)
        {
            if (current == null && type.IsValueType) current = Activator.CreateInstance(type);
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return type == typeof(string) ? e.GetString() : current;
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return type == typeof(bool) ? e.GetBoolean() : current;
                case JsonValueKind.Number:
                    if (type.IsEnum) return Enum.ToObject(type, e.GetInt64());
                    if (type == typeof(bool)) return e.GetDouble() != 0;
                    return type.IsPrimitive ? Convert.ChangeType(type == typeof(float) || type == typeof(double) ? e.GetDouble() : (object)e.GetDecimal(), type) : current;
                case JsonValueKind.Array:
                    if (!typeof(IList).IsAssignableFrom(type)) return current;
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ElementType(type)));
                    foreach (var item in e.EnumerateArray()) list.Add(Read(item, ElementType(type), null));
                    if (!type.IsArray) return list;
                    var array = Array.CreateInstance(ElementType(type), list.Count);
                    list.CopyTo(array, 0);
                    return array;
                case JsonValueKind.Object:
                    if (type.IsPrimitive || type == typeof(string) || typeof(IList).IsAssignableFrom(type)) return current;
                    object target = current ?? Activator.CreateInstance(type, true);
                    foreach (var f in Fields(type))
                        if (e.TryGetProperty(f.Name, out var v))
                            f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
                    return target;
                default:
                    return type.IsValueType ? current : null;
            }
        }
    }
}
