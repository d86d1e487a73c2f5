/*
 * A card for one interactive node. InitData stores the node and its parent manager and shows the
 * title. In mode 1 it places the card in the scene from the node's xyz and keeps it turned with
 * the camera; in any other mode it downloads the node's small picture into the background image. A
 * click hands the stored node back to the manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class CinemaInteractItem : MonoBehaviour
{
    CinemaInteractManager mCurrentParentManager;
    public Image webUrlbg;
    public Text txtName;
    public Text txtTime;
    NODES mInteractData;

    //自己相机,美工需要动态面向用户播出来
    private Camera mainCamera_;

    public void InitData(NODES mIdata, CinemaInteractManager mp,int InractMode)
    {
        mCurrentParentManager = mp;
        mInteractData = mIdata;
        txtName.text = mInteractData.title;

        //平面模式
        Debug.Log("dd ="+InractMode);
        // Mode 1: the xyz strings are parsed with the invariant culture, so "0.5" reads the same
        // on any device locale. x and y choose a screen region in PointInPoly, and z is passed to
        // the lookup and is also used as the X/Y scale; for example, z "0.8" gives a scale of
        // (0.8, 0.8, 1).
        if (InractMode == 1)
        {
            mainCamera_ = RallaLia.VrInterface.GetMainCamera();
            Debug.Log("mInteractData.xyz ="+mInteractData.xyz);
            if(mInteractData.xyz!=null){
                Debug.LogError ("  x="+mInteractData.xyz.x+ "  y="+mInteractData.xyz.y+" z="+mInteractData.xyz.z);
                var vec = PointInPoly.Instance.FindArea(float.Parse(mInteractData.xyz.x, CultureInfo.InvariantCulture), float.Parse(mInteractData.xyz.y, CultureInfo.InvariantCulture), float.Parse(mInteractData.xyz.z, CultureInfo.InvariantCulture));
                    transform.localPosition = vec;
                transform.localScale = new Vector3(float.Parse(mInteractData.xyz.z, CultureInfo.InvariantCulture), float.Parse(mInteractData.xyz.z, CultureInfo.InvariantCulture), 1);

            }
       
            // Starts even when xyz is null. It copies the camera's rotation rather than aiming at
            // the camera, so the card stays parallel to the view, with updates every half second.
            StartCoroutine(LookAtCamera());
        }
        else
        {
            StartCoroutine(DownloadImage(mInteractData.smallPic, webUrlbg));
        }
    }

    /// <summary>
    /// Sets a sprite only when the request reports no error and some bytes arrived. The bytes are
    /// decoded into a new texture, whose 0x0 size LoadImage replaces, and the sprite uses a
    /// bottom-left pivot. On a failed download the existing sprite is kept.
    /// </summary>
    IEnumerator DownloadImage(string url, Image image)
    {
        Debug.Log("downloading new image:" + url.GetHashCode());
        WWW www = new WWW(url);
        Debug.Log("wurl="+url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Debug.Log("www.is = "+www.error+"  url="+url+"  www.bytesDownloaded="+www.bytesDownloaded);
            if (www.isDone && www.texture != null && www.bytesDownloaded > 0)
            {
                Texture2D t2 = new Texture2D(0, 0, TextureFormat.ARGB32, false);
                t2.LoadImage(www.bytes);
                Sprite sp = Sprite.Create(t2, new Rect(0, 0, t2.width, t2.height), new Vector2(0, 0));
                image.sprite = sp;
            }
        }

    }
    IEnumerator LookAtCamera()
    {
        while (true)
        {
            transform.rotation = mainCamera_.transform.rotation;
            yield return new WaitForSeconds(0.5f);
        }
    }

    //暂时只处理跳转类
    public void OnItemClick()
    {
        // InitData must run first; until then the manager and node fields are null.
        mCurrentParentManager.ClickItem(mInteractData);

    }
}
