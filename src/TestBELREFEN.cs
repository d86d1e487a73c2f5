/*
 * Key-driven test harness: each key press sends one SubscribeHttpManager request and logs part of
 * the reply to the console.
 */
using System.Collections.Generic;
using UnityEngine;


public class TestBELREFEN : MonoBehaviour {

    private List<SubscribeData> list = new List<SubscribeData>();
    private void Update()
    {
        // D requests the publisher list with arguments 0 and 20 and logs the fields of the first
        // entry only.
        if (Input.GetKeyDown(KeyCode.D))
        {
            SubscribeHttpManager.Instance.GetCpcodeList(0, 20, (Listdata) =>
            {
                for (int i = 0; i < Listdata.Count; i++)
                {
                    if (i == 0)
                    {
                        Debug.Log("....."+ Listdata[i].id);
                        Debug.Log("....."+ Listdata[i].name);
                        Debug.Log("....."+ Listdata[i].info);
                        Debug.Log("....."+ Listdata[i].isFavorite);
                        Debug.Log("....."+ Listdata[i].headPic);
                        Debug.Log("....."+ Listdata[i].fansCountFake);
                    }
                }
            
            });
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            // A requests one publisher's items sorted by play count; the callback walks the list
            // but logs nothing.
            SubscribeHttpManager.Instance.GetSubscribeItemList("efeda0e6f0e746a59fd3729bca95090c", "playCount", 50, 0, (Listdata) =>
            {
                for (int i = 0; i < Listdata.Count; i++)
                {
                    if (i == 0)
                    {


                    }
                }
            });
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // B sends a subscribe request (flag 1) for a fixed code and logs the returned flag.
            SubscribeHttpManager.Instance.IsSubscribe("L2AJQOT7", 1, (isattent) =>
            {
                Debug.Log("....isattent.==" + isattent);
            });
        }

        if (Input.GetKeyDown(KeyCode.C))
        {
            // C fetches a recommendation list and logs the id and code of every entry.
            SubscribeHttpManager.Instance.GetRecommendSubscribeList("tuijian_guanzhu", (Listdata) =>
            {
                for (int i = 0; i < Listdata.Count; i++)
                {
                    Debug.Log("......id=" + Listdata[i].id);
                    Debug.Log(".....code=" + Listdata[i].code);
                }
            });
        }
    }
}
