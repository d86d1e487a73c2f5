/*
 * Checks how views follow the head. A sideways head roll pops the top view once, the launcher's
 * recenter messages turn panels to the head's yaw, and touch drags spin a circular 3D scroll view
 * while a tracker copies the head's yaw. Head pose is set through GvrViewer and launcher messages
 * arrive through UnitySendMessage. Each step is followed by frames of the engine loop so the
 * components can react in Update.
 */
using RallaLia;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;

public class RecenterTests : EngineTest
{
    [Fact]
    public void HeadRollGoesBackOnceUntilDetectionRearms()
    {
        TestStart.Splash();
        // The views and the VRPlayer scene are built from bare GameObjects so ContextManager can
        // load the player scene and reach the home page.
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () => { var go = new GameObject("MainView"); go.AddComponent<UIView>(); return go; };
        PlayerLoop.Prefabs["UI/Search/SearchPageView"] = () => { var go = new GameObject("SearchPageView"); go.AddComponent<UIView>(); return go; };
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            UINormalScene s = new GameObject("VRPlayer").AddComponent<UINormalScene>();
            s.rootView = TestStart.Child(s.transform, "Views");
            s.rootDialog = TestStart.Child(s.transform, "Dialogs");
        };
        ContextManager cm = ContextManager.Instance;
        cm.Show(ContextDefine.scene_VRPlayer);
        Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == ContextDefine.page_Home, 5f));
        new GameObject("Gestures").AddComponent<RotateGesture>();
        cm.PushView(ContextDefine.panel_search);

        // A 20-degree roll held for 0.5 s leaves search open, while a 35-degree roll pops it back
        // to home.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, 40, 20));
        PlayerLoop.RunFrames(5, 0.1f);
        Assert.Same(ContextDefine.panel_search, cm.ActiveContext);
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, 40, 35));
        PlayerLoop.RunFrames(5, 0.1f);
        Assert.Same(ContextDefine.page_Home, cm.ActiveContext);

        cm.PushView(ContextDefine.panel_search);
        // After levelling for two 0.1 s frames, a 38-degree roll no longer pops search, so the
        // gesture has not rearmed yet.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.identity);
        PlayerLoop.RunFrames(2, 0.1f);
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, 0, 38));
        PlayerLoop.RunFrames(2, 0.1f);
        Assert.Same(ContextDefine.panel_search, cm.ActiveContext);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void PanelsTurnToTheHeadsYawOnTheLaunchersRecenterMessages()
    {
        TestStart.Splash();
        var panel = new GameObject("Panel", typeof(RectTransform)).AddComponent<UIRecenter>();
        var resetGo = new GameObject("Reset");
        resetGo.SetActive(false);
        var reset = resetGo.AddComponent<HtcResetBtn>();
        reset.m_resetBtn = resetGo.AddComponent<Button>();
        resetGo.SetActive(true);
        PlayerLoop.RunFrames(1);

        // With the head at pitch 20, yaw 90 and roll 5, the panel holds still until a recenter
        // message arrives. The reset button follows at once, reading yaw 90 and pitch 32.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(20, 90, 5));
        PlayerLoop.RunFrames(1);
        Assert.Equal(Quaternion.identity, panel.transform.rotation);
        Assert.Equal(90f, reset.transform.rotation.eulerAngles.y, 2);
        Assert.Equal(32f, reset.transform.rotation.eulerAngles.x, 2);
        // ControllerHomeClick turns the panel to the head's yaw alone, leaving its pitch and roll
        // at zero.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "ControllerHomeClick");
        PlayerLoop.RunFrames(1);
        Vector3 euler = panel.transform.rotation.eulerAngles;
        Assert.Equal(90f, euler.y, 2);
        Assert.Equal(0f, euler.x, 2);
        Assert.Equal(0f, euler.z, 2);

        // After a reset click and the RecenterUI message, both the panel and the button read yaw
        // 0.
        reset.m_resetBtn.onClick.Invoke();
        PlayerLoop.RunFrames(1);
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "RecenterUI");
        PlayerLoop.RunFrames(1);
        Assert.Equal(0f, panel.transform.rotation.eulerAngles.y, 2);
        Assert.Equal(0f, reset.transform.rotation.eulerAngles.y, 2);
    }

    [Fact]
    public void DraggingOnTheTouchScreenTurnsTheCircularViewAndHeadTrackersFollowTheHead()
    {
        TestStart.Splash();
        var view = new GameObject("Wheel", typeof(RectTransform));
        view.SetActive(false);
        view.AddComponent<Image>();
        // Four 100×50 items are laid out in two rows with an align height of 50.
        for (int i = 0; i < 4; i++)
        {
            var item = new GameObject("Item" + i, typeof(RectTransform), typeof(Image));
            item.transform.SetParent(view.transform, false);
            item.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
        }
        UIScrollView3D wheel = view.AddComponent<UIScrollView3D>();
        wheel.Row = 2;
        wheel.AlignHeight = 50;
        UIOperation drag = view.AddComponent<UIOperation>();
        drag.scrollView = wheel;
        var tracker = new GameObject("Tip").AddComponent<TrackHead>();
        view.SetActive(true);
        PlayerLoop.RunFrames(1);
        Transform first = view.transform.GetChild(0);
        Vector3 start = first.localPosition;

        // A touch that only begins moves nothing. The 40 px move with Mouse Y at 1 is what drives
        // the scroll.
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(500, 300) });
        PlayerLoop.RunFrames(1);
        Assert.Equal(start, first.localPosition);
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(500, 340) });
        Input.SetAxis("Mouse Y", 1f);
        PlayerLoop.RunFrames(1);
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(500, 340) });
        // Forty frames after release, the first item has moved in z but stays 100 from the axis in
        // the y–z plane, so the items ride a circle.
        PlayerLoop.RunFrames(40);
        Assert.NotEqual(start.z, first.localPosition.z, 1);
        Assert.Equal(100f, new Vector2(first.localPosition.y, first.localPosition.z).magnitude, 1);

        // TrackHead copies the head's yaw of 70 into its local rotation.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(10, 70, 0));
        PlayerLoop.RunFrames(1);
        Assert.Equal(70f, tracker.transform.localRotation.eulerAngles.y, 2);
        Object.Destroy(view);
        PlayerLoop.RunFrames(1);
    }
}
