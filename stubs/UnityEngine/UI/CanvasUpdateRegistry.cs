// Stand-in for the Unity engine: the canvas update pass that rebuilds registered layouts and graphics once a frame.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public class CanvasUpdateRegistry
    {
        static readonly List<ICanvasElement> s_Layout = new List<ICanvasElement>(), s_Graphic = new List<ICanvasElement>();
        static bool s_Hooked, s_PerformingLayout, s_PerformingGraphic;

        static void Hook()
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Canvas.willRenderCanvases += PerformUpdate;
        }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) { TryRegisterCanvasElementForLayoutRebuild(element); }
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            Hook();
            if (s_PerformingLayout || s_Layout.Contains(element)) return false;
            s_Layout.Add(element);
            return true;
        }
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            Hook();
            // A request made during the graphic pass is dropped silently here, where Unity logs an
            // error for it.
            if (!s_PerformingGraphic && !s_Graphic.Contains(element)) s_Graphic.Add(element);
        }

        static bool Alive(ICanvasElement e)
        {
            return e != null && !e.IsDestroyed();
        }

        static void PerformUpdate()
        {
            s_PerformingLayout = true;
            ICanvasElement[] layout = s_Layout.ToArray();
            s_Layout.Clear();
            layout = System.Array.FindAll(layout, Alive);
            System.Array.Sort(layout, (a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));
            for (int pass = (int)CanvasUpdate.Prelayout; pass <= (int)CanvasUpdate.PostLayout; pass++)
                foreach (ICanvasElement e in layout) Guard(() => e.Rebuild((CanvasUpdate)pass));
            foreach (ICanvasElement e in layout) Guard(e.LayoutComplete);
            s_PerformingLayout = false;

            s_PerformingGraphic = true;
            ICanvasElement[] graphic = s_Graphic.ToArray();
            s_Graphic.Clear();
            graphic = System.Array.FindAll(graphic, Alive);
            for (int pass = (int)CanvasUpdate.PreRender; pass <= (int)CanvasUpdate.LatePreRender; pass++)
                foreach (ICanvasElement e in graphic) Guard(() => e.Rebuild((CanvasUpdate)pass));
            foreach (ICanvasElement e in graphic) Guard(e.GraphicUpdateComplete);
            s_PerformingGraphic = false;
        }

        static int Depth(Transform t)
        {
            int d = 0;
            for (; t != null; t = t.parent) d++;
            return d;
        }

        static void Guard(System.Action a)
        {
            try { a(); } catch (System.Exception ex) { Debug.LogException(ex); }
        }
    }
}
