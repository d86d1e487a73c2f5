using System.Linq;
using Mivetix.Seldador;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DanmakuTests : EngineTest
{
    [Fact]
    public void JoinedRoomShowsPushedCommentsInTheLanes()
    {
        TestStart.Splash();
        MovieMgr.Instance.CurrentPlaySetting.CurrentSourceMode = SourceMode.SM_LIVE;
        bool joined = false;
        UserModel.Instance.GetUserInfo(user => RoomModel.Instance.EnterRoomVideo("42", "film", () => joined = true));
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
        Assert.True(joined);
        Assert.Equal(UserModel.Instance.MineData.Uid, TestStart.Server.Show.Logins.Last(l => l.Key == "video-42").Value);

        GameObject go = new GameObject("DanMuWindow");
        go.SetActive(false);
        DanMuWindow window = go.AddComponent<DanMuWindow>();
        for (int i = 0; i < 3; i++) window.DanMuPaths[i] = Lane("Path" + i);
        window.m_TopDanmu = Lane("Top");
        go.SetActive(true);
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "hello", uid = "other", type = 0, color = "#ff0000" } });
        TestStart.Server.Show.Push("video-42", "danmaku", new { status = 0, danmakudata = new { message = "pinned", uid = "admin", type = 2 } });

        Assert.True(PlayerLoop.RunUntil(() => go.GetComponentsInChildren<DanMuText>().Count(t => t.name == "topdanmu" && t.m_Text.text == "pinned") == 1
            && go.GetComponentsInChildren<DanMuText>().Any(t => t.name != "topdanmu" && t.m_Text.text == "hello"), 5f));

        RoomModel.Instance.ExitRoom();
        Assert.True(PlayerLoop.RunUntil(() => !TestStart.Server.Show.Logins.Any(l => l.Key == "video-42"), 5f));
    }

    static GameObject Lane(string name)
    {
        GameObject lane = new GameObject(name);
        lane.SetActive(false);
        DanMuText text = lane.AddComponent<DanMuText>();
        text.m_Text = TestStart.Child(lane.transform, "Text").gameObject.AddComponent<Text>();
        return lane;
    }
}
