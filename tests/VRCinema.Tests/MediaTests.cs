using System.IO;
using Stubs.Server;
using UnityEngine;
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
}
