/*
 * Shows the VRPlayer scene through the context manager, stacks views and two dialogs over the home
 * page, then backs out by the global back notification and last by the Escape key. Every prefab
 * and the scene are registered with the player loop before the first Show, as the manager builds
 * each view from those factories by path.
 */
using RallaLia.ResourceManage;
using RallaLia.UI;
using UnityEngine;
using Xunit;

public class ScreenNavigationTests : EngineTest
{
    // Dialogs of the test's own: the program's are shared by all tests, and showing one as modal keeps it modal.
    static readonly BaseContext DialogA = new UIDialogContext(new UIResource("Test/DialogA"));
    static readonly BaseContext DialogB = new UIDialogContext(new UIResource("Test/DialogB"));

    /// <summary>
    /// Registers a factory that builds a GameObject named after the path, carrying T.
    /// </summary>
    static void View<T>(string path) where T : BaseView
    {
        PlayerLoop.Prefabs[path] = () => { var go = new GameObject(path); go.AddComponent<T>(); return go; };
    }

    [Fact]
    public void ViewsAndDialogsStackAndBackLeavesTheLastScene()
    {
        TestStart.Splash();
        View<UIView>("UI/HomeView/MainView");
        View<UIView>("UI/Page_new/BrowseHistoryPanel");
        View<UIView>("UI/Page_new/RedeemCodePanel");
        View<UIDialog>("Test/DialogA");
        View<UIDialog>("Test/DialogB");
        Transform rootView = null;
        // The scene hands the manager its view and dialog roots; rootView is kept to check where
        // Home gets parented.
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            var root = new GameObject("VRPlayer");
            UINormalScene s = root.AddComponent<UINormalScene>();
            s.rootView = rootView = TestStart.Child(root.transform, "Views");
            s.rootDialog = TestStart.Child(root.transform, "Dialogs");
        };
        ContextManager cm = ContextManager.Instance;
        int willEmpty = 0;
        cm.OnScnenStackWillEmpty = () => willEmpty++;

        cm.Show(ContextDefine.scene_VRPlayer);
        Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == ContextDefine.page_Home, 5f));
        UIView home = cm.GetViewByContext(ContextDefine.page_Home) as UIView;
        Assert.Same(rootView, home.transform.parent);

        cm.Show(ContextDefine.page_BrowseHistory);
        Assert.True(home.InBackground);
        // ReplaceView puts RedeemCode in BrowseHistory's place, so the second back below returns
        // to Home rather than to BrowseHistory.
        cm.ReplaceView(ContextDefine.page_RedeemCode);
        Assert.Same(ContextDefine.page_RedeemCode, cm.ActiveContext);
        UIDialog first = cm.ShowDialog(DialogA) as UIDialog;
        UIDialog second = cm.ShowDialog(DialogB) as UIDialog;
        Assert.True(first.InBackground);
        Assert.False(second.InBackground);

        // The first back leaves RedeemCode active; the second returns to Home and brings it out of
        // the background, and neither reaches the empty stack.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_ONBACK, null);
        Assert.Same(ContextDefine.page_RedeemCode, cm.ActiveContext);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_ONBACK, null);
        Assert.Same(ContextDefine.page_Home, cm.ActiveContext);
        Assert.False(home.InBackground);
        Assert.Equal(0, willEmpty);

        // The headset's return key (Escape), released the frame after it was pressed, goes back once:
        // a second back would find no view left.
        TestStart.Exceptions.Clear();
        Input.PressKey(KeyCode.Escape);
        PlayerLoop.RunFrames(1);
        Input.ReleaseKey(KeyCode.Escape);
        PlayerLoop.RunFrames(2);
        Assert.Empty(TestStart.Exceptions);
        Assert.Equal(1, willEmpty);
    }
}
