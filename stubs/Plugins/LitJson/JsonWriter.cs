// Stand-in for LitJson (the project's fork): writes JSON text, from single values or from whole objects.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace LitJson
{
    public class JsonWriter
    {
        private const int MaxDepth = 100;

        private readonly StringBuilder sb = new StringBuilder();
        private bool needComma;

        internal bool EscapeUnicode = true;
        internal bool SkipNulls;

        public void WriteArrayStart()
        {
            Separate();
            sb.Append('[');
            needComma = false;
        }

        /// <summary>
        /// Nothing here checks that an array is open, and WriteArrayStart and Write check no writer
        /// state either. LitJson's JsonWriter, by default, validates each call and throws a
        /// JsonException for a value or closing bracket in the wrong place.
        /// </summary>
        public void WriteArrayEnd()
        {
            sb.Append(']');
            needComma = true;
        }

        public void Write(string str)
        {
            Separate();
            WriteValue(str, 0);
            needComma = true;
        }

        public override string ToString()
        {
            return sb.ToString();
        }

        private void Separate()
        {
            if (needComma)
            {
                sb.Append(',');
            }
        }

        internal void WriteValue(object obj, int depth)
        {
            if (depth > MaxDepth)
            {
                throw new JsonException("Max allowed object depth reached while trying to export from type " + obj.GetType());
            }
            JsonData data = obj as JsonData;
            if (data != null)
            {
                obj = data.inst;
            }
            if (obj == null)
            {
                sb.Append("null");
                return;
            }
            if (obj is Enum)
            {
                obj = Convert.ChangeType(obj, Enum.GetUnderlyingType(obj.GetType()));
            }
            TypeCode code = Type.GetTypeCode(obj.GetType());
            if (code == TypeCode.String || code == TypeCode.Char)
            {
                WriteString(obj.ToString());
            }
            else if (code == TypeCode.Boolean)
            {
                sb.Append((bool)obj ? "true" : "false");
            }
            else if (code == TypeCode.Single || code == TypeCode.Double)
            {
                string text = code == TypeCode.Single ? ((float)obj).ToString("R", CultureInfo.InvariantCulture) : ((double)obj).ToString("R", CultureInfo.InvariantCulture);
                sb.Append(text);
                if (text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0)
                {
                    sb.Append(".0");
                }
            }
            else if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
            {
                sb.Append(((IConvertible)obj).ToString(CultureInfo.InvariantCulture));
            }
            else if (obj is IDictionary)
            {
                sb.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)obj)
                {
                    WriteMember(entry.Key.ToString(), entry.Value, ref first, depth);
                }
                sb.Append('}');
            }
            else if (obj is IList)
            {
                sb.Append('[');
                bool first = true;
                foreach (object item in (IList)obj)
                {
                    if (!first)
                    {
                        sb.Append(',');
                    }
                    first = false;
                    WriteValue(item, depth + 1);
                }
                sb.Append(']');
            }
            else
            {
                sb.Append('{');
                bool first = true;
                foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (property.CanRead && property.GetIndexParameters().Length == 0 && !JsonMapper.Ignored(property, JsonIgnoreWhen.Serializing))
                    {
                        WriteObjectMember(property.Name, property.GetValue(obj, null), ref first, depth);
                    }
                }
                foreach (FieldInfo field in obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!JsonMapper.Ignored(field, JsonIgnoreWhen.Serializing))
                    {
                        WriteObjectMember(field.Name, field.GetValue(obj), ref first, depth);
                    }
                }
                sb.Append('}');
            }
        }

        private void WriteObjectMember(string name, object value, ref bool first, int depth)
        {
            if (value != null || !SkipNulls)
            {
                WriteMember(name, value, ref first, depth);
            }
        }

        private void WriteMember(string name, object value, ref bool first, int depth)
        {
            if (!first)
            {
                sb.Append(',');
            }
            first = false;
            WriteString(name);
            sb.Append(':');
            WriteValue(value, depth + 1);
        }

        private void WriteString(string str)
        {
            sb.Append('"');
            foreach (char c in str)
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
                        if (c < ' ' || (EscapeUnicode && c > '~'))
                        {
                            sb.Append("\\u").Append(((int)c).ToString("X4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
