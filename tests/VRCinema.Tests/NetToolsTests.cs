/*
 * Shows that an action run offline waits behind the NetError dialog. A retry while still
 * unreachable neither runs it nor closes the dialog, and a retry once the network is back runs it
 * exactly once and returns to the home page. Only the parts the dialog and scene need are built,
 * and reachability is restored in finally so later tests see a network.
 */
using RallaLia.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NetToolsTests : EngineTest
{
    [Fact]
    public void OfflineActionWaitsInTheNetErrorDialogAndRunsOnRetryOnceOnline()
    {
        TestStart.Splash();
        // The home page here is a bare UIView, and the NetError dialog only needs a Retry button,
        // which the test finds with GetComponentInChildren.
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () => { var go = new GameObject("MainView"); go.AddComponent<UIView>(); return go; };
        PlayerLoop.Prefabs["UI/HomeView/NetError"] = () =>
        {
            var go = new GameObject("NetError");
            go.AddComponent<NetErrorDialog>();
            TestStart.Child(go.transform, "Retry").gameObject.AddComponent<Button>();
            return go;
        };
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            UINormalScene s = new GameObject("VRPlayer").AddComponent<UINormalScene>();
            s.rootView = TestStart.Child(s.transform, "Views");
            s.rootDialog = TestStart.Child(s.transform, "Dialogs");
        };
        ContextManager cm = ContextManager.Instance;
        cm.Show(ContextDefine.scene_VRPlayer);
        Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == ContextDefine.page_Home, 5f));
        int runs = 0;
        try
        {
            Application.internetReachability = NetworkReachability.NotReachable;
            // With no network the action is held, and the NetError dialog becomes the active
            // context at once.
            NetTools.DoWithDetecteNetStatus(() => runs++);
            Assert.Same(ContextDefine.dialog_NetError, cm.ActiveContext);
            Button retry = cm.GetViewByContext(ContextDefine.dialog_NetError).GetComponentInChildren<Button>();

            retry.onClick.Invoke();
            Assert.Equal(0, runs);
            Assert.Same(ContextDefine.dialog_NetError, cm.ActiveContext);

            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            retry.onClick.Invoke();
            Assert.Equal(1, runs);
            Assert.Same(ContextDefine.page_Home, cm.ActiveContext);
        }
        finally
        {
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
