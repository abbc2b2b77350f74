// Part of the stand-in for the Unity engine: JsonUtility on System.Text.Json, public fields only and tolerant
// (no parameterless constructor needed, numbers read into string fields and numeric strings into numbers).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return (T)(object)null;
            JsonElement root = Parse(json);
            if (root.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            // Asking for a type that derives from Object gives null in this stub, where Unity
            // throws an ArgumentException because it cannot create such instances from JSON.
            return (T)Read(root, typeof(T), 0);
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions()))
                    Write(w, obj, obj.GetType(), 0);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static JsonElement Parse(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                    return doc.RootElement.Clone();
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        // The mapped fields: public instance fields, neither readonly nor [NonSerialized].
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            // Only public fields are mapped here, whereas Unity also maps private fields marked
            // [SerializeField].
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
        }

        static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static void Fill(JsonElement e, object target, int depth)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out JsonElement v))
                    f.SetValue(target, Read(v, f.FieldType, depth + 1));
        }

        static object Read(JsonElement e, Type t, int depth)
        {
            if (depth > 10) return Default(t);
            Type elem;
            if (t == typeof(string))
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.String: return e.GetString();
                    case JsonValueKind.Null: return null;
                    case JsonValueKind.Number: case JsonValueKind.True: case JsonValueKind.False: return e.GetRawText();
                    default: return "";
                }
            }
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String && Enum.TryParse(t, e.GetString(), true, out object en)) return en;
                return Enum.ToObject(t, Convert.ToInt64(Number(e, typeof(long))));
            }
            if (t.IsPrimitive || t == typeof(decimal)) return Number(e, t);
            if (t.IsArray)
            {
                elem = t.GetElementType();
                var list = ReadList(e, elem, depth);
                Array a = Array.CreateInstance(elem, list.Count);
                for (int i = 0; i < list.Count; i++) a.SetValue(list[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (object o in ReadList(e, t.GetGenericArguments()[0], depth)) l.Add(o);
                return l;
            }
            // Fields that hold Object references are always read as null here, while Unity
            // restores them from the instance IDs it wrote.
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (e.ValueKind != JsonValueKind.Object) return t.IsValueType ? Activator.CreateInstance(t) : null;
            object target = Create(t);
            Fill(e, target, depth);
            return target;
        }

        static List<object> ReadList(JsonElement e, Type elem, int depth)
        {
            var l = new List<object>();
            if (e.ValueKind == JsonValueKind.Array)
                foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x, elem, depth + 1));
            return l;
        }

        // A number (or a numeric string, or a boolean) as the primitive type t; 0 when it is none.
        static object Number(JsonElement e, Type t)
        {
            if (t == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.True) return true;
                if (e.ValueKind == JsonValueKind.False) return false;
            }
            string s = e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Number ? e.GetRawText() : null;
            if (t == typeof(char)) return string.IsNullOrEmpty(s) ? '\0' : s[0];
            if (t == typeof(bool)) return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            if (s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                try
                {
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                    if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return Convert.ChangeType(n, t, CultureInfo.InvariantCulture);
                    return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
                }
                catch (OverflowException) { }
            }
            return Activator.CreateInstance(t);
        }

        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;

        static void Write(Utf8JsonWriter w, object value, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)value ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)value); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)value); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)value); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)value); return; }
            if (t == typeof(char)) { w.WriteStringValue(value.ToString()); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (value != null) foreach (object o in (IEnumerable)value) Write(w, o, elem, depth + 1);
                w.WriteEndArray();
                return;
            }
            // A null field of a plain class type is written as JSON null here, whereas Unity
            // writes an object of default field values. Object references are also written as
            // null, where Unity writes their instance IDs.
            if (value == null || depth > 10 || value is Object) { w.WriteNullValue(); return; }
            w.WriteStartObject();
            foreach (FieldInfo f in Fields(value.GetType()))
            {
                w.WritePropertyName(f.Name);
                Write(w, f.GetValue(value), f.FieldType, depth + 1);
            }
            w.WriteEndObject();
        }
    }
}
