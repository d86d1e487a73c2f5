using System.IO;
using System.Linq;
using Stubs.Server;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;

public class MediaTests : EngineTest
{
    [Fact]
    public void DownloadPausedHalfWayResumesWithARangeToTheSameBytes()
    {
        StubServer server = TestStart.Server;
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-7.mp4", "film-7.mp4", "", "2D", "360_2D", "film-7");
        Assert.True(PlayerLoop.RunUntil(() => data.CurrentDown > 0 && data.DType == DownloadStatu.Loading));

        data.Pause();
        Assert.Contains("\"statu\":1", PlayerPrefs.GetString("downLoadList"));
        PlayerLoop.RunFor(0.5f);
        long half = new FileInfo(Path.Combine(PersistentPath, "temporarypath", "film-7.mp4")).Length;
        Assert.InRange(half, 1, data.TotalSize - 1);

        data.Start();
        string stored = Path.Combine(PersistentPath, "store", "film-7.mp4");
        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Complete && File.Exists(stored)));
        Assert.Equal(MediaService.Video("film-7.mp4"), File.ReadAllBytes(stored));
        Assert.Contains(server.Received, q => q.Path == "/vod/film-7.mp4" && q.Headers.ContainsKey("Range") && q.Headers["Range"] == "bytes=" + half + "-");
        Assert.Contains("\"statu\":3", PlayerPrefs.GetString("downLoadList"));
    }

    [Fact]
    public void LocalLibraryPagesTheHeadsetFolderNineAPage()
    {
        string folder = Path.Combine(PersistentPath, "Movies");
        Directory.CreateDirectory(folder);
        for (int i = 1; i <= 11; i++) File.WriteAllBytes(Path.Combine(folder, "clip" + i.ToString("00") + ".mp4"), new byte[i * 100]);
        LocalMediaTool.MediaFolder = folder;
        try
        {
            TestStart.Splash();
            GameObject view = new GameObject("LocalMedia", typeof(RectTransform));
            view.SetActive(false);
            LocalMediaPageManager page = view.AddComponent<LocalMediaPageManager>();
            page.ItemViewContent_1 = Grid(view.transform, "Grid1");
            page.ItemViewContent_2 = Grid(view.transform, "Grid2");
            page.NullItemTips = TestStart.Child(view.transform, "NullTips").gameObject;
            page.localMediaItem_Prefab = PlayerLoop.BuildAsset(() =>
            {
                GameObject item = new GameObject("LocalMediaItem");
                LocalMediaItemManager tile = item.AddComponent<LocalMediaItemManager>();
                tile.MediaAppImge = TestStart.Child(item.transform, "Icon").gameObject.AddComponent<RawImage>();
                tile.default_texture = TestStart.Child(item.transform, "DefaultIcon").gameObject;
                tile.MediaAppName = TestStart.Child(item.transform, "Name").gameObject.AddComponent<MaskScrollText>();
                TestStart.Child(tile.MediaAppName.transform, "Text").gameObject.AddComponent<Text>();
                return item;
            });
            view.SetActive(true);

            Assert.True(PlayerLoop.RunUntil(() => page.Items[0].activeSelf));
            Assert.Equal(Enumerable.Range(1, 9).Select(i => "clip0" + i), page.Items.Select(Title));
            Assert.False(page.NullItemTips.activeSelf);

            page.SetPageData(2);
            Assert.True(PlayerLoop.RunUntil(() => page.Items2[0].activeSelf));
            Assert.Equal(new[] { "clip10", "clip11" }, page.Items2.Where(t => t.activeSelf).Select(Title));
        }
        finally
        {
            LocalMediaTool.MediaFolder = null;
        }
    }

    static string Title(GameObject tile)
    {
        return tile.GetComponent<LocalMediaItemManager>().MediaAppName.RealText;
    }

    static GridLayoutGroup Grid(Transform parent, string name)
    {
        GameObject grid = new GameObject(name, typeof(RectTransform));
        grid.transform.SetParent(parent, false);
        grid.AddComponent<UIDoubleRollController>();
        return grid.AddComponent<GridLayoutGroup>();
    }
}
