using System;
using System.Linq;
using System.Reflection;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// The home page's panels: first-level layouts and paging, second-level panels and tile actions.
public class PanelTests : EngineTest
{
    static object Home(string name, params object[] args)
    {
        return typeof(HomeTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static GameObject[] Items<T>(Component under) where T : BaseDataItem
    {
        return (GameObject[])typeof(HomeTests).GetMethod("Items", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(typeof(T)).Invoke(null, new object[] { under });
    }

    static T Part<T>(Transform parent, string name) where T : Component
    {
        return TestStart.Child(parent, name).gameObject.AddComponent<T>();
    }

    static Button Btn(Transform parent, string name)
    {
        Part<Image>(parent, name);
        return parent.Find(name).gameObject.AddComponent<Button>();
    }

    static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    static void Slide(Component target, MoveDirection dir)
    {
        ExecuteEvents.Execute<CustomEvent.ISlideHandler>(target.gameObject, new AxisEventData(EventSystem.current) { moveDir = dir }, (h, d) => h.OnSlide((AxisEventData)d));
    }

    static T Panel<T>(MainView home) where T : Component
    {
        return home.panelsManager.GetComponentInChildren<T>();
    }

    /// The home page with its channel bar loaded and the "Home" channel's tags shown.
    static GameObject[] Tags(MainView home)
    {
        Assert.True(PlayerLoop.RunUntil(() => home.navigationBar.Data != null, 5f));
        Click(Items<NavigationItem>(home.navigationBar)[0]);
        return Items<TopTagItem>(home.topTagBar);
    }

    static int Shown(ListDataBasePanel panel)
    {
        return panel.GetComponentsInChildren<ListDataRenderer>().Sum(r => r.ItemCount);
    }

    [Fact]
    public void EachLayoutOpensItsPanelAndSlidesTurnTheFilmPages()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            GameObject[] tags = Tags(home);
            Click(tags[2]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<OnePicPanel>(home) != null, 5f));
            Assert.Equal(1, Shown(Panel<OnePicPanel>(home)));
            Click(tags[0]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<RecommendPanel>(home) != null, 5f));
            Assert.Null(Panel<OnePicPanel>(home));
            Assert.Equal(5, Shown(Panel<RecommendPanel>(home)));
            Assert.False(home.pageSlider.gameObject.activeSelf);

            Click(tags[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null && home.pageSlider.currentPageNumText.text == "1/2", 5f));
            MovieListPanel films = Panel<MovieListPanel>(home);
            Assert.Equal(6, Shown(films));
            Slide(home.panelsManager, MoveDirection.Right);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal("2/2", home.pageSlider.currentPageNumText.text);
            Assert.Equal(2, films.CurrentPageNum);
            Assert.Equal(1, Shown(films));
            Slide(home.panelsManager, MoveDirection.Up);
            Slide(home.panelsManager, MoveDirection.Right);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal(2, films.CurrentPageNum);
            Slide(home.panelsManager, MoveDirection.Left);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal("1/2", home.pageSlider.currentPageNumText.text);
            Assert.Equal(6, Shown(films));
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Home("Leave"); }
    }
}
