// Stand-in for LitJson (the project's fork): marks a field or property that JsonMapper leaves out.
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
        internal JsonIgnoreWhen Usage;

        public JsonIgnoreAttribute()
        {
            Usage = JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing;
        }
    }
}
