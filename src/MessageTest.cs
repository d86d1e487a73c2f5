/*
 * Puts a small debug GUI on an object that survives scene loads. Two buttons build StartScene
 * command strings, one with a serialized MatchInfo and one without. The third button reloads scene
 * index 0.
 */
using UnityEngine;
using SoccerVR.LitJson;

public class MessageTest : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Keeping the object alive across loads means the buttons are still there after Load
        // reloads scene 0.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        if (GUILayout.Button("Send"))
        {
            // LitJson serializes the public fields, so the message becomes
            // "StartScene^startSoccerVR^^" followed by the JSON object.
            MatchInfo minfo = new MatchInfo() { matchId = 1, behaviour = @"replay://replay?MatchID=1" };
            string json = JsonMapper.ToJson(minfo);
            string message = "startSoccerVR" + "^";
            message += "^" + json;
            message = "StartScene^" + message;
        }
        if (GUILayout.Button("Send-None"))
        {
            string message = "startSoccerVR" + "^";
            message += "^";
            // Gives the same header with nothing after the double caret:
            // "StartScene^startSoccerVR^^".
            message = "StartScene^" + message;

        }

        if (GUILayout.Button("Load"))
        {
            Application.LoadLevel(0);

        }
    }

    public class MatchInfo
    {
        public int matchId;
        public string behaviour;
    }
}
