/*
 * Loads a remote picture into a RawImage at the size it is drawn on screen. Setting ImageUrl trims
 * a "/zoom/" suffix and then loads at once, or, before the first layout pass, marks the image
 * dirty. LayoutComplete loads any dirty image. LoadImage runs LoadThumbnail on the TextureManager
 * singleton and stops any earlier load first. The texture goes to the one-shot callback from
 * LoadFinished or straight onto the RawImage. A default placeholder shows while there is no
 * picture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
public class WebImage : MonoBehaviour, ICanvasElement
{

    public GameObject defaultImage;
    private RawImage mImage;
    private string mUrl;
    private bool isSmallImg = true;
    private bool isLayoutComplete = false;
    private bool isDirty = false;
    private Coroutine loadCoroutine;
    System.Action<Texture2D> mTexture;
    /// <summary>
    /// Looked up again lazily if the cached reference is gone.
    /// </summary>
    private RawImage image
    {
        get
        {
            if (mImage == null)
            {
                if (null != gameObject && null != gameObject.GetComponent<RawImage>()) mImage = gameObject.GetComponent<RawImage>();
            }
            return mImage;
        }
    }

    void Awake()
    {
        mImage = gameObject.GetComponent<RawImage>();
    }

    void Start()
    {
        // The layout callback is what starts any load requested before layout, since the drawn
        // size is only known then.
        CanvasUpdateRegistry.RegisterCanvasElementForLayoutRebuild(this);
    }

    /// <summary>
    /// mTexture can be set after ImageUrl, because the coroutine yields on the download before it
    /// reads the callback.
    /// </summary>
    public void LoadFinished(string url, System.Action<Texture2D> texture)
    {
        ImageUrl = url;
        mTexture = texture;
    }

    public string ImageUrl
    {
        get
        {
            return mUrl;
        }

        set
        {
            mUrl = value;

            if (mUrl != null)
            {
                // Drops everything from "/zoom/" onward, so "img/a.jpg/zoom/200x100" becomes
                // "img/a.jpg"; a match at position 0 is kept.
                int zoomIndex = mUrl.IndexOf("/zoom/");
                if (zoomIndex > 0)
                {
                    mUrl = mUrl.Substring(0, zoomIndex);
                }

                if (isLayoutComplete)
                {
                    LoadImage();
                }
                else
                {
                    isDirty = true;
                }
            }
            else
            {
                // A null URL clears the picture and shows the placeholder; it does not cancel a
                // load already running.
                if (image)
                {
                    image.texture = null;
                    if (null != defaultImage)
                    {
                        defaultImage.SetActive(true);
                    }
                    isSmallImg = true;
                }
                else
                {
                    Debug.LogError("no image");
                }
            }
        }
    }

    void LoadImage()
    {
        isDirty = false;
        // Asks for the drawn size in device pixels: a 100×50 rect on a canvas scaled by 2 requests
        // 200×100.
        Vector2 size = GetComponent<RawImage>().GetPixelAdjustedRect().size;
        float scaleFactor = GetComponent<RawImage>().canvas.rootCanvas.scaleFactor;
        Vector2 actualSize = size * scaleFactor;

        // Stops the older load so it cannot replace the texture of a newer URL.
        if (loadCoroutine != null)
        {
            Singleton<TextureManager>.Instance.StopCoroutine(loadCoroutine);
        }
        loadCoroutine =  Singleton<TextureManager>.Instance.StartCoroutine(LoadThumbnail(mUrl, (int)actualSize.x, (int)actualSize.y));

    }

    IEnumerator LoadThumbnail(string url, int width, int height)
    {
        TexureResult result = TextureManager.LoadAsync(url, width, height);
        yield return result;
        if (string.IsNullOrEmpty(result.error))
        {
            if (image && isSmallImg)
            {
                Texture2D texture = result.texture2D;

                // The callback is used once and then cleared; while it is set, the RawImage
                // texture is left unchanged.
                if (mTexture != null)
                {
                    mTexture(texture);
                    mTexture = null;
                }
                else
                    image.texture = result.texture;

                if (defaultImage != null)
                {
                    defaultImage.SetActive(false);
                }

                if (!mImage.enabled) mImage.enabled = true;

                //查找有无toptip,如有更新为激活状态
                if (null != this.transform.parent.FindChild("Imgtip_bk") && !this.transform.parent.FindChild("Imgtip_bk").gameObject.activeSelf)
                {
                    this.transform.parent.FindChild("Imgtip_bk").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The coroutine runs on the singleton, so it must be stopped here or it would go on after this
    /// object is destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (loadCoroutine != null)
        {
            Singleton<TextureManager>.Instance.StopCoroutine(loadCoroutine);
        }
    }

    #region ICanvasElement interface
    public void Rebuild(CanvasUpdate executing)
    {

    }

    public void LayoutComplete()
    {
        // The layout callback can arrive after destruction; this check keeps a dead object from
        // starting a load.
        if (!this.IsDestroyed())
        {
            isLayoutComplete = true;
            if (isDirty)
            {
                LoadImage();
            }
        }
    }

    public void GraphicUpdateComplete()
    {

    }

    public bool IsDestroyed()
    {
        // Uses Unity's overloaded equality, which reports a destroyed object as null.
        return this == null;
    }

    Transform ICanvasElement.transform
    {
        get { return this.transform; }
    }
    #endregion ICanvasElement interface
}
