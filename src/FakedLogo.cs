/*
 * Shows a logo image on a RawImage and moves it along local z. Two seconds after Start it begins
 * polling the live-info or video-info request, chosen by the current source mode, and each poll
 * reschedules itself through TimeManager. Replies arrive as notifications handled by OnSuccessed,
 * which downloads the picture. For interactive videos it also loads the configured centre picture,
 * using its radius as the z factor. OnDestroy removes the observers and both timers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FakedLogo : MonoBehaviour
{
    RawImage logo;
    Vector3 pos;
    string picURL;
    float zDist = 0;
    float startZ;
    Texture2D loadedTex;

    // Use this for initialization
    void Start()
    {
        // The starting local position is kept so SetLogo changes only z, as a multiple of the
        // starting z.
        pos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
        startZ = pos.z;

        logo = GetComponent<RawImage>();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.HTTP_UPDATE_VIDEO_INFO, OnSuccessed);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.HTTP_UPDATE_LIVE_INFO, OnSuccessed);
        StartCoroutine(StartQuery());
    }

    IEnumerator StartQuery()
    {
        yield return new WaitForSeconds(2);
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_LIVE)//如果是直播的话
        {
            StartGetLiveImage();
        }
        else//拉取全景图
        {
            StartGetPanoImage();
        }
        if (MovieMgr.getSingleton().CurrentUserData.CurrentVideoDetail.IsInteractShow)
        {
            if (guiRootManager.Instance.mCinemaInteraData != null && !string.IsNullOrEmpty(guiRootManager.Instance.mCinemaInteraData.data.centerPic) && guiRootManager.Instance.mCinemaInteraData.data.centerPic != null)
            {
                // float.Parse throws if radius is not a number, which ends the coroutine before
                // this picture loads.
                zDist = float.Parse(guiRootManager.Instance.mCinemaInteraData.data.radius);
                StartCoroutine(LoadTexture(guiRootManager.Instance.mCinemaInteraData.data.centerPic));
            }
        }
    }
    private void SetLogo(Texture2D texture, float zDist)
    {
        logo.texture = texture;
        // Example: a starting z of 10 and zDist 1.5 give z 15; with zDist still 0 the logo sits at
        // z 0.
        pos.z = zDist * startZ;
        transform.localPosition = pos;
    }
    private void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.HTTP_UPDATE_VIDEO_INFO, OnSuccessed);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.HTTP_UPDATE_LIVE_INFO, OnSuccessed);
        TimeManager.Instance.DetachOneFun(StartGetPanoImage);
        TimeManager.Instance.DetachOneFun(StartGetLiveImage);
    }

    private void OnSuccessed(System.Object x)
    {
        object[] args = x as object[];
        // args[0] is the picture URL and args[1] an optional z factor as a string; an empty factor
        // keeps the previous zDist.
        picURL = (string)args[0];
        if (string.IsNullOrEmpty(picURL))//如果url为null，则表明该视频没有浮动logo
        {
            return;
        }
        if (!string.IsNullOrEmpty((string)args[1]))
        {
            zDist = Convert.ToSingle(args[1]);
        }
        Debug.Log("facked logo OnSuccessed url+" + picURL);
        //load trexture
        StartCoroutine(LoadTexture(picURL));
    }

    protected IEnumerator LoadTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        Debug.Log("facked logo LoadTexture result+" + www.error);
        // The failure is logged only when the request reports an error or no bytes arrived.
        if (string.IsNullOrEmpty(www.error) && www.bytesDownloaded > 0)
        {
            if (www.isDone && www.texture != null)
            {
                // LoadImage resizes the texture to the image it decodes, so 256 by 256 is only a
                // starting size.
                Texture2D tex = new Texture2D(256, 256, TextureFormat.ARGB32, false);
                tex.LoadImage(www.bytes);
                // Releases the previous reply's picture.
                if (loadedTex != null) Destroy(loadedTex);
                loadedTex = tex;
                SetLogo(tex, zDist);
            }
        }
        else
        {
            Debug.Log("fakedlogo LoadTexture image is null!");
        }
    }

    private void OnRecievedPic(System.Object x)
    {
        Texture2D texture = (Texture2D)x;
        SetLogo(texture, zDist);
        NotificationCenter.GetInstance().RemoveObsever(picURL.GetHashCode(), OnRecievedPic);
    }

    private void StartGetPanoImage()
    {
        HttpLoopVideoInfo.GetInstance().m_stSendData.code = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
        HttpLoopVideoInfo.GetInstance().SendRequest(false);
        // Schedules itself again, so the info request repeats on a 100 timer until the logo is
        // destroyed.
        TimeManager.Instance.SetTime(100, StartGetPanoImage);
    }
    private void StartGetLiveImage()
    {
        HttpLoopLiveInfo.GetInstance().m_stSendData.code = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
        HttpLoopLiveInfo.GetInstance().SendRequest(false);
        // Live counterpart of StartGetPanoImage, rescheduling itself the same way.
        TimeManager.Instance.SetTime(100, StartGetLiveImage);
    }
}
