/*
 * Stores one model's data as a single LitJson tree addressed by slash-separated paths whose first
 * segment is the model name. SetWithPath converts incoming text to JSON, falling back to bool,
 * number or plain string, grows the tree along the path, writes the node and then dispatches the
 * path to listeners. The getters walk the same path and turn lookup failures into null, zero or
 * false. The model name is fixed by the first write, and any later path that starts with another
 * name is rejected with an ArgumentException.
 */
using System;
using System.Collections;
using UnityEngine;
using SoccerVR.LitJson;

namespace SoccerVR
{
    /// <summary>
    /// container which store the data with LitJson
    /// </summary>
    public class JsonDataContainer : IDataContainer
    {
        protected const char SEPARATOR = '/';//分割符

        protected string modelName;
        protected JsonData root = null;
        /// <summary>
        /// Reused by every lookup; each method reads Results right after its own Split call.
        /// </summary>
        protected StringSplitter splitter = new StringSplitter(10);

        protected IncludeMsgDispather<string> dispather = new IncludeMsgDispather<string>("JsonDataContainer");

        public void SetWithPath(string path, string value)
        {
            int splitResultLength = splitter.Split(path, SEPARATOR);
            
            // A first write below the model name starts from an empty tree.
            if (root == null && splitResultLength > 1)
            {
                modelName = splitter.Results[0];
                root = new JsonData();
            }

            // First write of the model name itself: the value must be JSON text and becomes the
            // whole tree.
            if (root == null)
            {
                modelName = splitter.Results[0];
                root = LitJson.JsonMapper.ToObject(value);//set data if no data
            }
            else
            {
                //add json data util path correct

                if (splitResultLength <= 0 || splitter.Results[0] != modelName)
                    throw new ArgumentException("Invalid Path: " + path);
                
                // The value is converted before the walk, so a single-segment path replaces the
                // whole tree with it.
                JsonData newValue = ConvertToJsonData(value);

                if (splitResultLength == 1)
                {
                    root = newValue;//root dictionary need update
                }
                else
                {
                    JsonData current = root;
                    int i, index;
                    //跑到前一级的数据,
                    for (i = 1; i < splitResultLength - 1; ++i)
                    {
                        index = -1;
                        // A missing non-numeric segment is created as an empty node, so writing
                        // "Match/stats/home" to a tree without "stats" builds it. Numeric segments
                        // are used as array indexes and are not created here.
                        if (!int.TryParse(splitter.Results[i], out index) && !current.Keys.Contains(splitter.Results[i]))
                            current[splitter.Results[i]] = new JsonData();
                        current = int.TryParse(splitter.Results[i], out index) ? current[index] : current[splitter.Results[i]];
                    }

                    index = -1;
                    // A numeric last segment pads the array with empty entries up to that index.
                    // For example, writing "Match/list/3" to an empty list adds four entries and
                    // sets the fourth.
                    if (int.TryParse(splitter.Results[splitResultLength - 1], out index))
                    {
                        //for json array data compatable, 以便每次push一条新数据
                        IList list = current;
                        for (int find = list.Count; find <= index; find++)
                        {
                            list.Add(new JsonData());
                        }
                        current[index] = newValue;
                    } 
                    else
                    {
                        current[splitter.Results[splitResultLength - 1]] = newValue;
                    }
                }
            }

            // Listeners get the full written path as both the message key and its payload, and
            // only after the tree is updated.
            dispather.DispathMsg(path, path);
        }

        private JsonData FindDataWithPath(string path)
        {
            int splitResultLength = splitter.Split(path, SEPARATOR);
            if (splitResultLength <= 0 || splitter.Results[0] != modelName)
                throw new ArgumentException("Invalid Path: " + path);

            JsonData result = root;
            int index;
            // Numeric segments index arrays and all other segments are object keys. The public
            // getters catch any exception from a failed lookup.
            for (int i = 1; i < splitResultLength; ++i)
            {
                index = -1;
                result = int.TryParse(splitter.Results[i], out index) ? result[index] : result[splitter.Results[i]];
            }
            return result;
        }
        public object GetWithPath(string path)
        {
            try
            {
                JsonData data = FindDataWithPath(path);
                if (data == null)
                {
                    return null;
                }
                // Strings come back unquoted, objects and arrays come back as JSON text, and
                // numbers and booleans come back as the JsonData node itself.
                if (data.IsString)
                {
                    return (string) data;
                }
                if (data.IsObject || data.IsArray)
                {
                    return data.ToJson();
                }
                return data;
            }
            catch (Exception e)
            {
                if (root == null)
                {
                    Debug.LogError("[JsonDataContainer] Container is Empty");
                }
                else
                {
                    Debug.LogErrorFormat("[JsonDataContainer] Can not find result in path: {0} \nException {1}",path, e);
                }
                return null;
            }
        }
        public int GetCountWithPath(string path)
        {
            try
            {
                JsonData data = FindDataWithPath(path);
                // Any exception from the lookup or from Count yields 0.
                return data.Count;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public bool ExistWithPath(string path)
        {
            bool result = false;
            try
            {
                var data = FindDataWithPath(path);
                // A path that resolves to a null node counts as absent.
                if (data!=null)
                {
                    result = true;
                }
            }
            catch (Exception)
            {
               return false;
            }
            return result;
        }

        public MsgDispather<string> GetMsgDispather()
        {
            return dispather;
        }

        /// <summary>
        /// Text that parses as JSON is used as-is. When parsing throws, or gives a node with no
        /// type, the text is treated as a scalar instead.
        /// </summary>
        public static JsonData ConvertToJsonData(string text)
        {
            JsonData result = null;
            try
            {
                result = LitJson.JsonMapper.ToObject(text);
                if (result.GetJsonType() == JsonType.None)
                {
                    result = ConvertValueTypeToJsonData(text);
                }
            }
            catch
            {
                result = ConvertValueTypeToJsonData(text);
            }
            return result;
        }

        protected static JsonData ConvertValueTypeToJsonData(string text)
        {
            long longResult;
            double doubleResult;
            float floatResult;
            int intResult;
            bool boolResult;

            // The order matters. "true" becomes a bool, "42" an int, and "5000000000" a long
            // because it overflows int. "1.5" becomes a float, and double is reached only when
            // float parsing fails. Anything else stays a string.
            if (bool.TryParse(text, out boolResult))
            {
                return new JsonData(boolResult);
            }
            if (int.TryParse(text, out intResult))
            {
                return new JsonData(intResult);
            }
            if (long.TryParse(text, out longResult))
            {
                return new JsonData(longResult);
            }
            if (float.TryParse(text, out floatResult))
            {
                return new JsonData(floatResult);
            }
            if (double.TryParse(text, out doubleResult))
            {
                return new JsonData(doubleResult);
            }
            return new JsonData(text);
        }
    }
}
