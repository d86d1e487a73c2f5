/*
 * Exercises room and user calls at start. The button sends a fixed barrage text and logs the
 * returned message. Once user info arrives, the room video "157" is entered with "sd" and success
 * is logged. LoadAssets reads Resources/log.txt under the data path through a file URL and passes
 * its text to the callback.
 */
using UnityEngine.UI;
using UnityEngine;
using System;
using System.Collections;
using Mivetix.Seldador;


public class TestUiList : MonoBehaviour
{
    public Button Btn;

	void Start ()
    {
        Btn.onClick.AddListener(() =>
        {
            RoomModel.Instance.SendBarrage("发送的数据", (BarrageData barrage) =>
            {

                Debug.Log(barrage.Message);

            });
        });

        RoomModel.Instance.OnBarrageReceive(null);

        UserModel.Instance.GetUserInfo((UserData jd) =>
        {
            RoomModel.Instance.EnterRoomVideo("157", "sd", () =>
            {
                Debug.Log("success");
            });
        }
        );
    }

	void Update () {
		
	}




    IEnumerator LoadAssets(Action<string> cb)
    {
        var webPlayerResource = new WWW("file:///" + Application.dataPath + "/Resources/log.txt");
        yield return webPlayerResource;
        Debug.Log(Application.dataPath+"/Resources/log.txt"+ webPlayerResource.text);
        cb(webPlayerResource.text);
    }
}
