// Stand-in for JSONObject (the Unity asset used with Socket.IO for Unity): builds, parses and prints JSON, and writes its fields as URL parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL
    }

    public Type type = Type.NULL;
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public bool b;

    public JSONObject()
    {
    }

    public JSONObject(string json)
    {
        using (JsonDocument document = JsonDocument.Parse(json))
        {
            Load(document.RootElement);
        }
    }

    public static JSONObject Create()
    {
        return new JSONObject();
    }

    public bool IsNumber { get { return type == Type.NUMBER; } }
    public bool IsString { get { return type == Type.STRING; } }
    public float f { get { return (float)n; } }

    public JSONObject this[string key]
    {
        get { return GetField(key); }
    }

    public bool HasField(string name)
    {
        return keys != null && keys.Contains(name);
    }

    public JSONObject GetField(string name)
    {
        int index = keys == null ? -1 : keys.IndexOf(name);
        return index < 0 ? null : list[index];
    }

    public void AddField(string name, string val)
    {
        AddField(name, new JSONObject { type = Type.STRING, str = val });
    }

    public void AddField(string name, int val)
    {
        AddField(name, new JSONObject { type = Type.NUMBER, n = val });
    }

    public void AddField(string name, long val)
    {
        AddField(name, new JSONObject { type = Type.NUMBER, n = val });
    }

    public void AddField(string name, JSONObject obj)
    {
        if (type != Type.OBJECT)
        {
            type = Type.OBJECT;
            keys = new List<string>();
            list = new List<JSONObject>();
        }
        keys.Add(name);
        list.Add(obj);
    }

    public string ToWWWGetString()
    {
        return ToWWWString(false);
    }

    public string ToWWWGetEscapeString()
    {
        return ToWWWString(true);
    }

    public string ToWWWPostString()
    {
        return ToWWWString(true);
    }

    private string ToWWWString(bool escape)
    {
        List<string> pairs = new List<string>();
        for (int i = 0; keys != null && i < keys.Count; i++)
        {
            string value = list[i].type == Type.STRING ? list[i].str ?? "" : list[i].ToString();
            pairs.Add(keys[i] + "=" + (escape ? Uri.EscapeDataString(value) : value));
        }
        return string.Join("&", pairs);
    }

    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING:
                return Quote(str ?? "");
            case Type.NUMBER:
                return n.ToString("R", CultureInfo.InvariantCulture);
            case Type.BOOL:
                return b ? "true" : "false";
            case Type.ARRAY:
                return "[" + string.Join(",", list) + "]";
            case Type.OBJECT:
                StringBuilder sb = new StringBuilder("{");
                for (int i = 0; i < keys.Count; i++)
                {
                    sb.Append(i > 0 ? "," : "").Append(Quote(keys[i])).Append(':').Append(list[i]);
                }
                return sb.Append('}').ToString();
            default:
                return "null";
        }
    }

    private static string Quote(string text)
    {
        return "\"" + JsonEncodedText.Encode(text, JavaScriptEncoder.UnsafeRelaxedJsonEscaping) + "\"";
    }

    private void Load(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                keys = new List<string>();
                list = new List<JSONObject>();
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    keys.Add(property.Name);
                    list.Add(FromElement(property.Value));
                }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                list = new List<JSONObject>();
                foreach (JsonElement item in element.EnumerateArray())
                {
                    list.Add(FromElement(item));
                }
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = element.GetString();
                break;
            case JsonValueKind.Number:
                type = Type.NUMBER;
                n = element.GetDouble();
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                b = element.GetBoolean();
                break;
        }
    }

    private static JSONObject FromElement(JsonElement element)
    {
        JSONObject obj = new JSONObject();
        obj.Load(element);
        return obj;
    }
}
