/*
 * Packs a football match request into JSON and opens the soccer VR splash scene with it, passing
 * the data to that scene as its "initData" bundle.
 */
using UnityEngine;

public class FootBallInterface  {

    private static FootBallInterface _instance;

    public static FootBallInterface Instance {
        get {

            if (_instance == null) {
                _instance = new FootBallInterface();
            }

            return _instance;
        }
    }

    public void InvokeFootBall(string behave,int carmeraP,int matchId)
    {
        LitJson.JsonData jd = new LitJson.JsonData();

        jd["behave"] = behave;
        jd["matchId"] = matchId;
        jd["defaultSlot"] = carmeraP;

        RallaLia.UI.ContextDefine.scene_soccerVR_Splash.AddBundle("initData",new string[]{"StartScene","startSoccerVR", "MatchInfo", LitJson.JsonMapper.ToJson(jd)});
        // Show runs after AddBundle, so the scene context already holds initData when it opens.
        Singleton<RallaLia.UI.ContextManager>.Instance.Show(RallaLia.UI.ContextDefine.scene_soccerVR_Splash);
    }
}
