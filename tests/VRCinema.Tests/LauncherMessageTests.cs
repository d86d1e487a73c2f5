/*
 * Checks the plugin message channel both ways. A caret-separated message is split and posted to
 * observers keyed by the hash of its first part, and a metadata request is answered. A hot-spot
 * message sets a click flag, and split_destroy ends in a quit request. Both observers are removed
 * in finally so they do not outlive the test.
 */
using System;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

public class LauncherMessageTests : EngineTest
{
    [Fact]
    public void MessagesGoBothWays()
    {
        TestStart.Splash();
        string[] parts = null, metadata = null;
        Action<object> observer = x => parts = (string[])x;
        Action<object> metadataObserver = x => metadata = (string[])x;
        // The key is the hash of "Name", which matches the first segment of the message below; the
        // payload is the whole split array, name included.
        NotificationCenter.GetInstance().AddObsever("Name".GetHashCode(), observer);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVITY_METADATA_CALLBACK, metadataObserver);
        try
        {
            Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("Name^a^b");
            Assert.Equal(new[] { "Name", "a", "b" }, parts);

            // The launcher answers GetMetaData with MetaDataValue.
            PluginInterface.SendMessageToPlugin(NotificationDefine.GET_ACTIVITY_METADATA, "", "");
            // The third field of the answer carries the session id.
            Assert.True(PlayerLoop.RunUntil(() => metadata != null, 2f));
            Assert.Contains("sessionId", metadata[2]);

            // getInstace is called first so that mInstance can be read once the hot-spot message
            // has been handled.
            APPMessageOperate.getInstace();
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_click_hot_spot^0");
            PlayerLoop.RunFrames(2);
            Assert.True(APPMessageOperate.mInstance.HotClickDown);
            // split_destroy must end in a quit request within 2 seconds.
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_destroy");
            Assert.True(PlayerLoop.RunUntil(() => PlayerLoop.QuitRequested, 2f));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever("Name".GetHashCode(), observer);
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVITY_METADATA_CALLBACK, metadataObserver);
        }
    }
}
