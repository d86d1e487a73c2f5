/*
 * Fills a video detail view with play count, duration, publisher name, fan count and publisher
 * avatar, and keeps a download button in step with that video's download record. The avatar loads
 * in a coroutine run through a Task object. Download state changes arrive through a callback set
 * on the download record.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class VideoDetailData : MonoBehaviour
{
    public downloadState downloadUI;
    public PlayCountNum playCount;
    public timeDuration duration;
    public Text publisherName;
    public PlayCountNum fansNum;
    public RawImage publisherLogo;

    public ShopWindowData swData;
    private DownloadData downdate;     //影片的下载信息
    private void Awake()
    {
    }

    public void SetStartdownlaodState(FilmDetailData fdData)        //设置下载按钮状态
    {
        if (fdData == null || fdData.DLDots == null)
        {
            downloadUI.SetUIUnableDownlaod("不可缓存");
        }
        else
        {
            // Looked up by display name; if no record is found, the button is left unchanged.
            downdate = DownLoadManager.Instance.GetDownLoadDataByName(fdData.DisplayName);
            if (downdate != null)
            {
                DownloadUIresponse(downdate.DType);//根据影片下载状态，判断按钮状态。
                // Assignment replaces any earlier listener; downdate is set before this because
                // the callback reads its progress.
                downdate.DownLoadStaus = DownloadUIresponse;           //监听下载状态
            }
        }
    }
    public void videoDataOpen(FilmDetailData fdData)                //打开影片详细页后，显示更多产品资料
    {
        playCount.count = fdData.PlayCount;
        duration.count = fdData.Duration;
        publisherName.text = fdData.PublishName;
        fansNum.count = fdData.FansCount;
        Task task = new Task(GetTexture(fdData.HeadPic), false, true);
    }
    protected IEnumerator GetTexture(string url)            //获取头像资料，参考TextureManager
    {
        TexureResult request = TextureManager.LoadAsync(url, 32, 30);
        yield return request;
        if (request.isDone)
        {
            // The texture is applied only if the request reports done after the yield.
            publisherLogo.texture = request.texture;
        }
    }

    public void download()                                  //下载影片按钮。
    {

    }
    private void DownloadUIresponse(DownloadStatu statu)    //根据下载数据的加载状态来影响uI。
    {
        Debug.Log("downdate.Process下载进度：" + downdate.Process.ToString("f3"));
        downloadUI.SetStatue(statu, downdate.Process);
    }
}
