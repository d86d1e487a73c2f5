// Stand-in for LitJson as SoccerVR's fork has it (numbers typed Int, Float, Long, Double), built on the LitJson stand-in.
using System;
using System.Collections;

namespace SoccerVR.LitJson
{
    public interface IJsonWrapper : IList, IDictionary
    {
    }

    public class JsonData : global::LitJson.JsonData, IJsonWrapper
    {
        public JsonData()
        {
        }

        public JsonData(bool boolean) { inst = boolean; }
        public JsonData(int number) { inst = number; }
        public JsonData(long number) { inst = number; }
        public JsonData(float number) { inst = number; }
        public JsonData(double number) { inst = number; }
        public JsonData(string str) { inst = str; }

        internal override global::LitJson.JsonData NewNode()
        {
            return new JsonData();
        }

        public new JsonData this[string key]
        {
            get { return (JsonData)base[key]; }
            set { base[key] = value; }
        }

        public new JsonData this[int index]
        {
            get { return (JsonData)base[index]; }
            set { base[index] = value; }
        }

        public new JsonType GetJsonType()
        {
            if (inst is int) return JsonType.Int;
            if (inst is float) return JsonType.Float;
            if (inst is long) return JsonType.Long;
            if (inst is double) return JsonType.Double;
            if (IsObject) return JsonType.Object;
            if (IsArray) return JsonType.Array;
            if (IsString) return JsonType.String;
            if (IsBoolean) return JsonType.Boolean;
            return JsonType.None;
        }

        public string GetString()
        {
            return (string)this;
        }

        public int GetInt()
        {
            return (int)this;
        }

        public float GetFloat()
        {
            return (float)this;
        }

        public static implicit operator JsonData(int data)
        {
            return new JsonData(data);
        }

        public static implicit operator JsonData(string data)
        {
            return new JsonData(data);
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json)
        {
            return (JsonData)global::LitJson.JsonMapper.Read(json, new JsonData());
        }

        public static T ToObject<T>(string json)
        {
            return (T)global::LitJson.JsonMapper.Convert(global::LitJson.JsonMapper.Read(json, new JsonData()), typeof(T));
        }

        public static string ToJson(object obj)
        {
            return global::LitJson.JsonMapper.Write(obj, true, JsonWriter.SkipNullMember);
        }
    }

    public class JsonWriter : global::LitJson.JsonWriter
    {
        public static bool SkipNullMember;
    }

    public class JsonException : global::LitJson.JsonException
    {
        public JsonException(string message) : base(message)
        {
        }
    }

    public class JsonIgnoreAttribute : global::LitJson.JsonIgnoreAttribute
    {
    }
}
