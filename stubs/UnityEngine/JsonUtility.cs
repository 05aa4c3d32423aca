// Stand-in for Unity's JsonUtility: System.Text.Json over public fields only (no properties).
// After reading, null public string, list and array fields are left empty, as Unity's serializer leaves them.
using System;
using System.Collections;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                            if (!(info.Properties[i].AttributeProvider is FieldInfo)) info.Properties.RemoveAt(i);
                    },
                },
            },
        };

        static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions(Options) { WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint = false) =>
            obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Options);

        public static T FromJson<T>(string json)
        {
            // An empty document (a new cloud save holds no bytes) reads as nothing, as in Unity.
            if (string.IsNullOrEmpty(json)) return default;
            T result = JsonSerializer.Deserialize<T>(json, Options);
            if (result != null) FillEmpty(result);
            return result;
        }

        static void FillEmpty(object obj)
        {
            foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(obj) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(IList).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(obj, Activator.CreateInstance(t));
            }
        }
    }
}
