/*
 * Feeds mock data into VRData from JSON text assets. Awake creates the VRApplication singleton,
 * applies each initPaths asset once, then starts a coroutine that replays the pushPaths assets one
 * per pushDeltaSeconds, cycling through them. MockDataFromAsset accepts either one object or an
 * array of objects with "Path" and "Data" keys. It writes each Data value, re-serialized to JSON
 * text, under its Path, and skips entries that lack either key.
 */
using System.Collections;
using System.Collections.Generic;
using SoccerVR.LitJson;
using UnityEngine;
using RallaLia;

namespace SoccerVR
{
    public class TestVRData : MonoBehaviour
    {
        public float pushDeltaSeconds = 0.5f;
        
        public List<TextAsset> initPaths = new List<TextAsset>();
        public List<TextAsset> pushPaths = new List<TextAsset>();

        
        // Use this for initialization
        void Awake()
        {
            // Runs before any mock values are written.
            VRApplication.CreateSingleton();
            TestInit();
            StartCoroutine(TestPush());
        }

        private void TestInit()
        {
            for (int i = 0; i < initPaths.Count; i++)
            {
                MockDataFromAsset(initPaths[i]);
            }
            
            
        }

        IEnumerator TestPush()
        {
            // Waits one frame before the first push.
            yield return 1;
            WaitForSeconds wait = new WaitForSeconds(pushDeltaSeconds);
            // The loop has no exit: with pushPaths empty it never starts, and otherwise it repeats
            // indefinitely.
            for (int i = 0; i < pushPaths.Count;)
            {
                
                MockDataFromAsset(pushPaths[i]);
                // The index wraps around, so with three assets i runs 0, 1, 2, 0, 1 and so on.
                i = ++i % pushPaths.Count;
                yield return wait;
            }
        }

        public void MockDataFromAsset(TextAsset asset)
        {
            JsonData list = JsonMapper.ToObject<JsonData>(asset.text);
            if (list.IsArray)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    JsonData item = list[i];
                    if (item.Keys.Contains("Path") && item.Keys.Contains("Data"))
                    {
                        // Only path and value are passed on to VRData; the timestamp of -1 is not
                        // used here.
                        Data debugDataItem = new Data()
                        {
                            timestamp = -1,
                            path = item["Path"].ToString(),
                            value = item["Data"].ToJson()
                        };
                        VRData.Instance.SetResultWithPaht(debugDataItem.path, debugDataItem.value); 
                    }
                }
            }
            else
            {
                if (list.Keys.Contains("Path") && list.Keys.Contains("Data"))
                {
                    Data debugDataItem = new Data()
                    {
                        timestamp = -1,
                        path = list["Path"].ToString(),
                        value = list["Data"].ToJson()
                    };
                    VRData.Instance.SetResultWithPaht(debugDataItem.path, debugDataItem.value);
                }
            }
        }
    }
}
