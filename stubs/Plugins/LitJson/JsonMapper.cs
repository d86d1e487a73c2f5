// Stand-in for LitJson (the project's fork): JSON text to JsonData or typed objects and back; the LitJson package reads the text.
extern alias LitJsonPackage;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using PackageReader = LitJsonPackage::LitJson.JsonReader;
using PackageToken = LitJsonPackage::LitJson.JsonToken;

namespace LitJson
{
    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return Read(json, new JsonData());
        }

        public static T ToObject<T>(string json)
        {
            return (T)Convert(Read(json, new JsonData()), typeof(T));
        }

        public static string ToJson(object obj)
        {
            return Write(obj, true, false);
        }

        /// <summary>
        /// With escapeUnicode false, characters past ASCII are written as they are, not as \uXXXX.
        /// </summary>
        public static string ToJson(object obj, bool escapeUnicode)
        {
            return Write(obj, escapeUnicode, false);
        }

        internal static string Write(object obj, bool escapeUnicode, bool skipNulls)
        {
            JsonWriter writer = new JsonWriter { EscapeUnicode = escapeUnicode, SkipNulls = skipNulls };
            writer.WriteValue(obj, 0);
            return writer.ToString();
        }

        /// <summary>
        /// Text that holds no object or array, such as a lone number, gives an empty JsonData.
        /// </summary>
        internal static JsonData Read(string json, JsonData root)
        {
            try
            {
                PackageReader reader = new PackageReader(json);
                if (reader.Read())
                {
                    ReadValue(reader, root);
                }
                return root;
            }
            catch (LitJsonPackage::LitJson.JsonException e)
            {
                throw new JsonException(e.Message);
            }
        }

        private static void ReadValue(PackageReader reader, JsonData node)
        {
            if (reader.Token == PackageToken.ObjectStart)
            {
                Dictionary<string, JsonData> dict = node.AsObject();
                while (reader.Read() && reader.Token == PackageToken.PropertyName)
                {
                    string key = (string)reader.Value;
                    reader.Read();
                    JsonData child = node.NewNode();
                    ReadValue(reader, child);
                    dict[key] = child;
                }
            }
            else if (reader.Token == PackageToken.ArrayStart)
            {
                List<JsonData> list = node.AsArray();
                while (reader.Read() && reader.Token != PackageToken.ArrayEnd)
                {
                    JsonData child = node.NewNode();
                    ReadValue(reader, child);
                    list.Add(child);
                }
            }
            else
            {
                node.inst = reader.Value;
            }
        }

        internal static object Convert(JsonData node, Type type)
        {
            if (type.IsInstanceOfType(node))
            {
                return node;
            }
            object value = node.inst;
            // A null gives null for every target type, so a value-type field gets its default;
            // LitJson throws a JsonException on null for a non-nullable value type.
            if (value == null)
            {
                return null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (node.IsObject)
            {
                return ToClass(node.AsObject(), type);
            }
            if (node.IsArray)
            {
                List<JsonData> items = node.AsArray();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                    for (int i = 0; i < items.Count; i++)
                    {
                        array.SetValue(Convert(items[i], type.GetElementType()), i);
                    }
                    return array;
                }
                IList list = (IList)Activator.CreateInstance(type);
                Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                foreach (JsonData item in items)
                {
                    list.Add(Convert(item, itemType));
                }
                return list;
            }
            if (type.IsEnum)
            {
                // Enum names are parsed here; LitJson takes only a number for an enum and fails on
                // a string.
                return value is string ? Enum.Parse(type, (string)value) : Enum.ToObject(type, value);
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string || value is bool || !(type.IsPrimitive || type == typeof(decimal)) || type == typeof(bool))
            {
                throw new JsonException(string.Format("Can't assign value '{0}' (type {1}) to type {2}", value, value.GetType(), type));
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static object ToClass(Dictionary<string, JsonData> members, Type type)
        {
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                Type valueType = type.IsGenericType ? type.GetGenericArguments()[1] : typeof(object);
                foreach (KeyValuePair<string, JsonData> member in members)
                {
                    dict[member.Key] = Convert(member.Value, valueType);
                }
                return dict;
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (KeyValuePair<string, JsonData> member in members)
            {
                FieldInfo field = type.GetField(member.Key, BindingFlags.Public | BindingFlags.Instance);
                PropertyInfo property = field == null ? type.GetProperty(member.Key, BindingFlags.Public | BindingFlags.Instance) : null;
                if (field != null && !Ignored(field, JsonIgnoreWhen.Deserializing))
                {
                    field.SetValue(obj, Convert(member.Value, field.FieldType));
                }
                else if (property != null && property.CanWrite && !Ignored(property, JsonIgnoreWhen.Deserializing))
                {
                    property.SetValue(obj, Convert(member.Value, property.PropertyType), null);
                }
            }
            return obj;
        }

        internal static bool Ignored(MemberInfo member, JsonIgnoreWhen when)
        {
            JsonIgnoreAttribute ignore = member.GetCustomAttribute<JsonIgnoreAttribute>(true);
            return ignore != null && (ignore.Usage & when) != 0;
        }
    }
}
