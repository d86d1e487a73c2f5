/*
 * Polls a fixed set of real-time match endpoints on a timer and republishes each successful
 * response as a "PersistConnectionOnReceive" message. While startPolling is set, Update adds up
 * frame time. Once that reaches wait seconds, it queues one HttpRequester request per entry in
 * Paths, and the callbacks pass the bytes or the failure on together with the path that produced
 * them. StartPolling and StopPolling only flip the flag, so the timer keeps whatever time it had
 * built up when polling stopped.
 */
using System;
using System.Text;
using SoccerVR.LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class PollingManager : MonoBehaviour
{
    /// <summary>
    /// Endpoint paths, each fetched once per polling round and echoed as the Path field of the
    /// dispatched message, so listeners can tell the responses apart.
    /// </summary>
    protected static string[] Paths =
    {
        "Data/GameInformation/RealTime/Pull_Push/TeamInformation",
        "Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
        "Data/GameInformation/RealTime/Pull/Statistic",
        "Data/GameInformation/RealTime/Pull/Scoreboard",
    };

    [SerializeField] private bool startPolling;
    /// <summary>
    /// Seconds between polling rounds, compared against deltaTimes.
    /// </summary>
    private float wait = 3;

    private float deltaTimes = 0.0f;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Polling Manger Created");
    }

    // Update is called once per frame
    void Update()
    {
        if (startPolling)
        {
            
                // On the firing frame the counter is reset to zero rather than reduced by wait, so
                // any overshoot is discarded and that frame's delta is not added.
                if (deltaTimes >= wait)
                {
                    deltaTimes = 0;
                    foreach (var path in Paths)
                    {
                        // Copying the loop variable gives each pair of callbacks its own path
                        // value.
                        string _p = path;
                        Singleton<HttpRequester>.Instance.AddRequest(SetString(_p),
                            bytes => { OnReqSucceed(bytes, _p); },
                            () => { OnReqFailed(_p); });
                    }
                }
            

            else { deltaTimes += Time.smoothDeltaTime; }
        }
    }

    string SetString(string url)
    {
        return "https://vrtest-api.example/sport/" + url + SoccerVR.VRSingleton<SoccerVR.VRData>.Instance.UrlParamater;
    }

    public void StartPolling()
    {
        startPolling = true;
    }

    public void StopPolling()
    {
        startPolling = false;
    }

    private void OnReqSucceed(byte[] bytes, string path)
    {
        try
        {
            string str = Encoding.UTF8.GetString(bytes);
            JsonData dataFromServer = JsonMapper.ToObject(str);
            
            // Any exception while decoding, parsing or reading Code and Msg goes to the catch
            // below, which logs it and reports the path as failed.
            if ((int) dataFromServer["Code"] == 200 && "success" == (string) dataFromServer["Msg"]) {
                
                // A success reply without Data is dropped quietly; it is neither dispatched nor
                // reported as a failure.
                if (dataFromServer.Keys.Contains("Data"))
                {
                    // Rewraps the payload as msg_data.business_data holding Data, the request Path
                    // and Ts set to -1, then serialises it to JSON for dispatch.
                    JsonData _data = new JsonData();
                    
                    _data["msg_data"] = new JsonData();
                    _data["msg_data"]["business_data"] = new JsonData();
                    _data["msg_data"]["business_data"]["Data"] = dataFromServer["Data"];
                    _data["msg_data"]["business_data"]["Path"] = path;
                    _data["msg_data"]["business_data"]["Ts"] = -1;
                    
                    SoccerVR.PluginManager.Dispather.DispathMsg("PersistConnectionOnReceive", _data.ToJson());
                    Debug.LogFormat("Message received \n {0}", _data.ToJson());
                }
            }
            else
            {
                OnReqFailed(path);
            }
        }
        catch (Exception ex)
        {
            OnReqFailed(path);
            Debug.LogException(ex);
        }
    }

    private void OnReqFailed(string path)
    {
        Debug.LogErrorFormat("Request Fail at path \n {0}", path);
    }
}
