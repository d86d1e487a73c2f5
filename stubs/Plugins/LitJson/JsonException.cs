// Stand-in for LitJson (the project's fork): the error for bad JSON or a value that does not fit its type.
using System;

namespace LitJson
{
    public class JsonException : ApplicationException
    {
        public JsonException(string message) : base(message)
        {
        }
    }
}
