// Stand-in for LitJson (the project's fork): a JSON value, object, array or scalar, as the scripts navigate it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace LitJson
{
    public class JsonData : IJsonWrapper
    {
        // null, Dictionary<string, JsonData>, List<JsonData>, string, bool, int, long, float or double.
        internal object inst;

        public JsonData()
        {
        }

        internal virtual JsonData NewNode()
        {
            return new JsonData();
        }

        internal JsonData Wrap(object value)
        {
            JsonData data = value as JsonData;
            if (data == null)
            {
                data = NewNode();
                data.inst = value;
            }
            return data;
        }

        internal Dictionary<string, JsonData> AsObject()
        {
            if (inst == null)
            {
                inst = new Dictionary<string, JsonData>();
            }
            Dictionary<string, JsonData> dict = inst as Dictionary<string, JsonData>;
            if (dict == null)
            {
                throw new InvalidOperationException("Instance of JsonData is not a dictionary");
            }
            return dict;
        }

        internal List<JsonData> AsArray()
        {
            if (inst == null)
            {
                inst = new List<JsonData>();
            }
            List<JsonData> list = inst as List<JsonData>;
            if (list == null)
            {
                throw new InvalidOperationException("Instance of JsonData is not a list");
            }
            return list;
        }

        private ICollection Collection()
        {
            if (IsObject)
            {
                return AsObject();
            }
            return AsArray();
        }

        public bool IsObject { get { return inst is Dictionary<string, JsonData>; } }
        public bool IsArray { get { return inst is List<JsonData>; } }
        public bool IsString { get { return inst is string; } }
        public bool IsBoolean { get { return inst is bool; } }
        public bool IsInt { get { return inst is int; } }
        public bool IsDouble { get { return inst is double; } }

        /// <summary>
        /// A node holding null becomes an empty array here, and Count gives 0; LitJson throws an
        /// InvalidOperationException for a node that is neither object nor array.
        /// </summary>
        public int Count { get { return Collection().Count; } }

        public ICollection<string> Keys { get { return AsObject().Keys; } }

        public JsonData this[string key]
        {
            get { return AsObject()[key]; }
            set { AsObject()[key] = value; }
        }

        public JsonData this[int index]
        {
            get { return AsArray()[index]; }
            set { AsArray()[index] = value; }
        }

        public int Add(object value)
        {
            AsArray().Add(Wrap(value));
            return AsArray().Count - 1;
        }

        public void Clear()
        {
            ((IList)Collection()).Clear();
        }

        public JsonType GetJsonType()
        {
            if (inst == null) return JsonType.None;
            if (IsObject) return JsonType.Object;
            if (IsArray) return JsonType.Array;
            if (IsString) return JsonType.String;
            if (IsBoolean) return JsonType.Boolean;
            if (inst is int || inst is long) return JsonType.Natural;
            return JsonType.Real;
        }

        public string ToJson()
        {
            return JsonMapper.ToJson(this);
        }

        public override string ToString()
        {
            if (IsObject) return "JsonData object";
            if (IsArray) return "JsonData array";
            return Convert.ToString(inst, CultureInfo.InvariantCulture);
        }

        public static implicit operator JsonData(int data)
        {
            return new JsonData { inst = data };
        }

        public static implicit operator JsonData(long data)
        {
            return new JsonData { inst = data };
        }

        public static implicit operator JsonData(string data)
        {
            return new JsonData { inst = data };
        }

        public static explicit operator string(JsonData data)
        {
            // A node holding null casts to a null string here; LitJson throws an
            // InvalidCastException for it.
            if (data.inst != null && !data.IsString)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a string");
            }
            return (string)data.inst;
        }

        /// <summary>
        /// Any number converts, so a node holding 2.7 gives 3; LitJson throws unless the node holds
        /// an int.
        /// </summary>
        public static explicit operator int(JsonData data)
        {
            return Convert.ToInt32(data.Number(), CultureInfo.InvariantCulture);
        }

        public static explicit operator long(JsonData data)
        {
            return Convert.ToInt64(data.Number(), CultureInfo.InvariantCulture);
        }

        public static explicit operator float(JsonData data)
        {
            return Convert.ToSingle(data.Number(), CultureInfo.InvariantCulture);
        }

        public static explicit operator double(JsonData data)
        {
            return Convert.ToDouble(data.Number(), CultureInfo.InvariantCulture);
        }

        public static explicit operator bool(JsonData data)
        {
            if (!data.IsBoolean)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a boolean");
            }
            return (bool)data.inst;
        }

        internal object Number()
        {
            if (inst == null || inst is string || inst is bool || inst is ICollection)
            {
                throw new InvalidCastException("Instance of JsonData doesn't hold a number");
            }
            return inst;
        }

        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        object IList.this[int index] { get { return this[index]; } set { this[index] = Wrap(value); } }
        bool IList.Contains(object value) { return AsArray().Contains(Wrap(value)); }
        int IList.IndexOf(object value) { return AsArray().IndexOf(Wrap(value)); }
        void IList.Insert(int index, object value) { AsArray().Insert(index, Wrap(value)); }
        void IList.Remove(object value) { AsArray().Remove(Wrap(value)); }
        void IList.RemoveAt(int index) { AsArray().RemoveAt(index); }

        bool IDictionary.IsFixedSize { get { return false; } }
        bool IDictionary.IsReadOnly { get { return false; } }
        ICollection IDictionary.Keys { get { return AsObject().Keys; } }
        ICollection IDictionary.Values { get { return AsObject().Values; } }
        object IDictionary.this[object key] { get { return this[(string)key]; } set { this[(string)key] = Wrap(value); } }
        void IDictionary.Add(object key, object value) { AsObject().Add((string)key, Wrap(value)); }
        bool IDictionary.Contains(object key) { return AsObject().ContainsKey((string)key); }
        IDictionaryEnumerator IDictionary.GetEnumerator() { return ((IDictionary)AsObject()).GetEnumerator(); }
        void IDictionary.Remove(object key) { AsObject().Remove((string)key); }

        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        void ICollection.CopyTo(Array array, int index) { Collection().CopyTo(array, index); }
        IEnumerator IEnumerable.GetEnumerator() { return Collection().GetEnumerator(); }
    }
}
