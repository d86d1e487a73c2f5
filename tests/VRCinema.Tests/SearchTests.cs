/*
 * Drives the voice search page: SearchPage registers the result panel and search view prefabs,
 * wiring the history list to a hidden row template, and each test shows panel_search over the home
 * page that HistoryTests.Home sets up. A scripted speech result and button clicks take the user's
 * part, and results are read from the MovieListPanel. The history is read from the rows and the
 * SearchHistory preference. Each finally block resets the speech text and OnCustomBack and runs
 * frames before the next test.
 */
using System.Linq;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class SearchTests : EngineTest
{
    /// panel_search's prefab, the result panel's prefab and the history row's prefab.
    static void SearchPage()
    {
        // The holder is inactive so the row template never shows as a row of its own; the history
        // list receives it as classItem.
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        GameObject row = Part<RectTransform>(assets.transform, "SearchHistoryItem").gameObject;
        row.AddComponent<SearchHistoryItem>().channelName = Part<Text>(row.transform, "Label");
        PlayerLoop.Prefabs["Normal/LevelOnePanels/MovieListPanel"] = () =>
        {
            var go = new GameObject("MovieListPanel", typeof(RectTransform));
            go.AddComponent<CanvasGroup>();
            go.AddComponent<MovieListPanel>();
            ListDataRenderer list = Part<ListDataRenderer>(go.transform, "List");
            list.classItem = new GameObject("Tile");
            list.gameObject.AddComponent<UIDoubleRollController>();
            return go;
        };
        PlayerLoop.Prefabs["UI/Search/SearchPageView"] = () =>
        {
            var go = new GameObject("SearchPageView", typeof(RectTransform));
            go.AddComponent<CanvasGroup>();
            go.AddComponent<SearchView>();
            Transform panel = Part<RectTransform>(go.transform, "SearchPanel");
            Btn(panel, "StartSearch");
            Part<RectTransform>(panel, "Searching");
            Transform result = Part<RectTransform>(go.transform, "SearchResult");
            Transform again = Part<RectTransform>(result, "SearchAgain");
            Btn(again, "ClearResult");
            Btn(again, "ReSearchBtn");
            Part<Text>(again, "NotFound");
            Btn(Part<RectTransform>(result, "ResultPanle"), "ClearResult");
            InputField input = Part<InputField>(Part<RectTransform>(go.transform, "InputBox"), "InputField");
            input.textComponent = Part<Text>(input.transform, "Text");
            input.textComponent.font = Resources.Load<Font>("Fonts/Default");
            MarkAni mark = Part<MarkAni>(input.transform, "mark");
            mark.m_Mark = mark.gameObject.AddComponent<Image>();
            mark.markPos = (RectTransform)mark.transform;
            mark.text = input.textComponent;
            Transform history = Part<RectTransform>(go.transform, "HistoryList");
            Btn(history, "ClearBtn");
            VRScrollRect scroll = Part<VRScrollRect>(history, "ScrollRect");
            HistoryList list = Part<HistoryList>(Part<RectTransform>(scroll.transform, "Viewport"), "Content");
            list.classItem = row;
            list.m_ScrollRect = list.m_SrollRect = scroll;
            list.PrePageBtn = Btn(history, "Up");
            list.NextPageBtn = Btn(history, "Down");
            return go;
        };
    }

    /// <summary>
    /// Find takes a slash path under the view; a missing path makes Find return null and this line
    /// throw.
    /// </summary>
    static Button Button(SearchView view, string path)
    {
        return view.transform.Find(path).GetComponent<Button>();
    }

    /// <summary>
    /// The keyword of each active history row in hierarchy order, which the asserts read as newest
    /// first.
    /// </summary>
    static string[] Rows(SearchView view)
    {
        return view.GetComponentsInChildren<SearchHistoryItem>().Select(r => r.mData).ToArray();
    }

    [Fact]
    public void VoiceSearchShowsTheFilmsByTitleKeepsTheLastTenKeywordsAndSaysWhenNothingIsFound()
    {
        TestStart.Splash();
        HistoryTests.Home();
        SearchPage();
        // Ten keywords, joined with ';' as the page stores them, so the history starts full.
        string[] earlier = Enumerable.Range(1, 10).Select(i => "word" + i).ToArray();
        PlayerPrefs.SetString("SearchHistory", string.Join(";", earlier));
        try
        {
            ContextManager.Instance.Show(ContextDefine.panel_search);
            var view = (SearchView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_search);
            PlayerLoop.RunFrames(2);
            Assert.Equal(earlier, Rows(view));
            // Found with inactive children included, since the result panel only becomes active
            // once a search returns.
            MovieListPanel results = view.GetComponentInChildren<MovieListPanel>(true);

            // The text the start button's listening will return.
            XunfeiTool.Speech = "ocean";
            Button(view, "SearchPanel/StartSearch").onClick.Invoke();
            Assert.True(PlayerLoop.RunUntil(() => view.transform.Find("SearchResult/ResultPanle").gameObject.activeInHierarchy, 5f));
            // The title search matches one film, whose link value the next line checks.
            Assert.Equal(new[] { "Ocean Deep" }, results.Data.ListData.Cast<SearchWData>().Select(w => w.shop_window_name));
            Assert.Equal("f001", ((SearchWData)results.Data[0]).linkArrangeValue);
            Assert.Equal("ocean", view.transform.Find("InputBox/InputField").GetComponent<InputField>().text);
            // With ten stored, ocean goes in front and word10 drops: ocean, word1 to word9, the
            // same order saved back to the preference.
            Assert.Equal(new[] { "ocean" }.Concat(earlier.Take(9)), Rows(view));
            Assert.Equal(string.Join(";", new[] { "ocean" }.Concat(earlier.Take(9))), PlayerPrefs.GetString("SearchHistory"));

            // ClearResult on the result panel brings the start button back.
            Button(view, "SearchResult/ResultPanle/ClearResult").onClick.Invoke();
            Assert.True(view.transform.Find("SearchPanel/StartSearch").gameObject.activeInHierarchy);
            XunfeiTool.Speech = "zebra";
            Button(view, "SearchPanel/StartSearch").onClick.Invoke();
            Transform again = view.transform.Find("SearchResult/SearchAgain");
            Assert.True(PlayerLoop.RunUntil(() => again.gameObject.activeInHierarchy, 5f));
            // With no match the not-found text names the keyword, and the keyword is still saved
            // to the history.
            Assert.Equal("抱歉,没有搜索到“zebra”相关内容", again.Find("NotFound").GetComponent<Text>().text);
            Assert.Equal(new[] { "zebra", "ocean" }, Rows(view).Take(2));

            // Selecting the second row searches ocean again without moving it ahead of zebra.
            view.GetComponentsInChildren<SearchHistoryItem>()[1].OnValueChange(true);
            Assert.True(PlayerLoop.RunUntil(() => view.transform.Find("SearchResult/ResultPanle").gameObject.activeInHierarchy, 5f));
            Assert.Equal("Ocean Deep", ((SearchWData)results.Data[0]).shop_window_name);
            Assert.Equal(new[] { "zebra", "ocean" }, Rows(view).Take(2));
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            // Back to an empty speech text and no custom back hook; the 30 frames of 0.05 s after
            // showing scene_movie leave the search page behind.
            XunfeiTool.Speech = "";
            ContextManager.Instance.OnCustomBack = null;
            PlayerLoop.RunFrames(10, 0.05f);
            ContextManager.Instance.Show(ContextDefine.scene_movie);
            PlayerLoop.RunFrames(30, 0.05f);
        }
    }

    [Fact]
    public void SilenceStopsListeningAfterFiveSecondsAndGoesBackToTheStartASecondLater()
    {
        TestStart.Splash();
        HistoryTests.Home();
        SearchPage();
        try
        {
            ContextManager.Instance.Show(ContextDefine.panel_search);
            var view = (SearchView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_search);
            PlayerLoop.RunFrames(2);
            // This test stores no keywords, and the history list starts hidden.
            Assert.False(view.transform.Find("HistoryList").gameObject.activeSelf);
            // Title searches already received, so the count below can show that silence sends
            // none.
            int searches = TestStart.Server.Received.Count(r => r.Path.EndsWith("/search/bytitle"));

            Button(view, "SearchPanel/StartSearch").onClick.Invoke();
            Assert.True(XunfeiTool.Listening);
            Assert.True(view.transform.Find("SearchPanel/Searching").gameObject.activeSelf);
            // 104 frames of 0.05 s are 5.2 s: listening has stopped while the Searching mark still
            // shows.
            PlayerLoop.RunFrames(104, 0.05f);
            Assert.False(XunfeiTool.Listening);
            Assert.True(view.transform.Find("SearchPanel/Searching").gameObject.activeSelf);
            // 24 more frames, 1.2 s, bring back the start button without a search or the history
            // list.
            PlayerLoop.RunFrames(24, 0.05f);
            Assert.True(view.transform.Find("SearchPanel/StartSearch").gameObject.activeSelf);
            Assert.False(view.transform.Find("HistoryList").gameObject.activeSelf);
            Assert.Equal(searches, TestStart.Server.Received.Count(r => r.Path.EndsWith("/search/bytitle")));

            // Back from the search page lands on page_Home.
            ContextManager.Instance.OnBack();
            Assert.Same(ContextDefine.page_Home, ContextManager.Instance.ActiveContext);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            ContextManager.Instance.OnCustomBack = null;
            PlayerLoop.RunFrames(10, 0.05f);
        }
    }
}
