// Stand-in for LitJson (the project's fork): what a JSON value offers as a collection.
using System.Collections;

namespace LitJson
{
    public interface IJsonWrapper : IList, IDictionary
    {
    }
}
