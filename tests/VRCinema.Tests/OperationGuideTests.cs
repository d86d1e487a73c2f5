/*
 * Drives the operation guide page through ContextManager with a hand-built page, checking the page
 * number, which arrows take raycasts, the images' scale and the content row's x position as pages
 * turn by button, by rapid presses and by slide. The builder is registered in PlayerLoop.Prefabs
 * before Show, so the page is made from it when its context loads that path. Frames are run after
 * each turn before anything is read. An observer records what the operation toggle notification
 * carries on show and on back. It is removed in finally, so later tests never see it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class OperationGuideTests : EngineTest
{
    /// The guide page as the prefab holds it: the guide images in a scrolled row, the arrows and the page number.
    static GameObject GuidePage()
    {
        // The CanvasGroup sits on the page's root object, beside OperationPageManager.
        var go = new GameObject("OperationGuidePage", typeof(RectTransform));
        go.AddComponent<CanvasGroup>();
        OperationPageManager guide = go.AddComponent<OperationPageManager>();
        guide.currentScrollRect = Part<ScrollRect>(go.transform, "Scroll");
        guide.GridContent = Part<HorizontalLayoutGroup>(guide.currentScrollRect.transform, "Content");
        // Three guide images and three alternates, all children of the content row; the test
        // expects the alternates to stay hidden.
        guide.texList = Enumerable.Range(1, 3).Select(i => Part<RawImage>(guide.GridContent.transform, "Guide" + i)).ToList();
        guide.NibirutexList = Enumerable.Range(1, 3).Select(i => Part<RawImage>(guide.GridContent.transform, "Nibiru" + i)).ToList();
        guide.last_btn = Btn(go.transform, "Last");
        guide.next_btn = Btn(go.transform, "Next");
        guide.Page_text = Part<Text>(go.transform, "Page");
        return go;
    }

    [Fact]
    public void GuidePagesThroughItsThreeImagesByButtonsAndSlides()
    {
        TestStart.Splash();
        HistoryTests.Home();
        // Set before Show, because the context looks the page up by this path.
        PlayerLoop.Prefabs["UI/Page_new/OperationGuidePage"] = GuidePage;
        var toggles = new List<bool>();
        Action<object> onToggle = n => toggles.Add((bool)n);
        // The observer is added before Show, so the true posted while the page opens is caught.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_OPERATION_TOGGLE, onToggle);
        try
        {
            ContextManager.Instance.Show(ContextDefine.page_OperationGuide);
            PlayerLoop.RunFrames(2);
            var guide = (OperationPageManager)ContextManager.Instance.GetViewByContext(ContextDefine.page_OperationGuide);
            Transform content = guide.GridContent.transform;
            // The buttons' persistent listeners, as the prefab wires them.
            guide.last_btn.onClick.AddListener(guide.OnLastPage);
            guide.next_btn.onClick.AddListener(guide.OnNextPage);
            // Opening the page posted the toggle once, carrying true.
            Assert.Equal(new[] { true }, toggles);
            Assert.Equal("1", guide.Page_text.text);
            // On page 1 the previous arrow takes no raycasts, so it can't be pointed at.
            Assert.False(guide.last_btn.image.raycastTarget);
            Assert.All(guide.NibirutexList, t => Assert.False(t.gameObject.activeSelf));
            // Only the current image is at full height; the other two are scaled to 0.9.
            Assert.Equal(new[] { 1f, 0.9f, 0.9f }, guide.texList.Select(t => t.transform.localScale.y));

            guide.next_btn.onClick.Invoke();
            PlayerLoop.RunFrames(20, 0.05f);
            Assert.Equal("2", guide.Page_text.text);
            // Each page step moves the content 1338 units left: page 2 sits at -1338, page 3 at 2
            // × -1338 = -2676.
            Assert.Equal(-1338f, content.localPosition.x, 3);
            Assert.True(guide.last_btn.image.raycastTarget && guide.next_btn.image.raycastTarget);
            Assert.Equal(new[] { 0.9f, 1f, 0.9f }, guide.texList.Select(t => t.transform.localScale.y));

            guide.next_btn.onClick.Invoke();
            PlayerLoop.RunFrames(20, 0.05f);
            guide.next_btn.onClick.Invoke();
            PlayerLoop.RunFrames(20, 0.05f);
            Assert.Equal("3", guide.Page_text.text);
            Assert.Equal(-2676f, content.localPosition.x, 3);
            // On the last page the next arrow stops taking raycasts, as the previous arrow does on
            // page 1.
            Assert.False(guide.next_btn.image.raycastTarget);

            // A left slide turns back one page, the same as the previous arrow.
            guide.OnSlide(new AxisEventData(EventSystem.current) { moveDir = MoveDirection.Left });
            PlayerLoop.RunFrames(20, 0.05f);
            Assert.Equal("2", guide.Page_text.text);
            Assert.Equal(-1338f, content.localPosition.x, 3);

            ContextManager.Instance.OnBack();
            // Back posted the toggle again, now carrying false.
            Assert.Equal(new[] { true, false }, toggles);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            // Removed even when an assertion fails, since the center is shared by every test.
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_OPERATION_TOGGLE, onToggle);
            PlayerLoop.RunFrames(10, 0.05f);
        }
    }

    [Fact]
    public void TwoQuickPressesOnNextTurnOnePage()
    {
        TestStart.Splash();
        HistoryTests.Home();
        PlayerLoop.Prefabs["UI/Page_new/OperationGuidePage"] = GuidePage;
        ContextManager.Instance.Show(ContextDefine.page_OperationGuide);
        PlayerLoop.RunFrames(2);
        var guide = (OperationPageManager)ContextManager.Instance.GetViewByContext(ContextDefine.page_OperationGuide);

        // Both presses come before any frame runs, while the first turn is still pending.
        guide.OnNextPage();
        guide.OnNextPage();
        PlayerLoop.RunFrames(20, 0.05f);
        Assert.Equal("2", guide.Page_text.text);
        // After 20 frames the page is 2 and the offset is one step, so the second press did not
        // turn another page.
        Assert.Equal(-1338f, guide.GridContent.transform.localPosition.x, 3);
        ContextManager.Instance.OnBack();
        PlayerLoop.RunFrames(10, 0.05f);
    }
}
