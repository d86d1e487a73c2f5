// Stand-in for the Unity engine: the auto-layout system (layout groups, ContentSizeFitter, LayoutRebuilder), laying children out for real.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Flags]
    public enum DrivenTransformProperties { AnchoredPosition = 6, Anchors = 3840, SizeDelta = 12288 }

    /// Locks driven properties in the editor; there is no editor here.
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }
        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();
        void CalculateLayoutInputVertical();
        float minWidth { get; }
        float preferredWidth { get; }
        float flexibleWidth { get; }
        float minHeight { get; }
        float preferredHeight { get; }
        float flexibleHeight { get; }
    }

    interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    static class LayoutUtility
    {
        static float Property(RectTransform rect, Func<ILayoutElement, float> property)
        {
            float value = 0f;
            foreach (ILayoutElement e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                float v = property(e);
                // This stub takes the largest non-negative value over all enabled layout elements,
                // while Unity first keeps only the elements with the highest layoutPriority. So
                // there, a higher-priority element with a smaller value would win, while here it
                // loses to the larger value.
                if (v >= 0f) value = Math.Max(value, v);
            }
            return value;
        }

        public static float GetMinSize(RectTransform rect, int axis) { return Property(rect, e => axis == 0 ? e.minWidth : e.minHeight); }
        public static float GetPreferredSize(RectTransform rect, int axis) { return Math.Max(GetMinSize(rect, axis), Property(rect, e => axis == 0 ? e.preferredWidth : e.preferredHeight)); }
        public static float GetFlexibleSize(RectTransform rect, int axis) { return Property(rect, e => axis == 0 ? e.flexibleWidth : e.flexibleHeight); }
    }

    public class LayoutRebuilder : ICanvasElement
    {
        readonly RectTransform m_ToRebuild;

        LayoutRebuilder(RectTransform root) { m_ToRebuild = root; }

        public Transform transform { get { return m_ToRebuild; } }
        public bool IsDestroyed() { return m_ToRebuild == null; }
        public void Rebuild(CanvasUpdate executing) { if (executing == CanvasUpdate.Layout) ForceRebuildLayoutImmediate(m_ToRebuild); }
        public void LayoutComplete() { }
        public void GraphicUpdateComplete() { }
        public override bool Equals(object obj) { return obj is LayoutRebuilder r && ReferenceEquals(r.m_ToRebuild, m_ToRebuild); }
        public override int GetHashCode() { return m_ToRebuild.GetHashCode(); }

        /// Sizes children before parents, then places parents before children: horizontally first, then vertically.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputHorizontal());
            PerformLayoutControl(layoutRoot, c => c.SetLayoutHorizontal());
            PerformLayoutCalculation(layoutRoot, e => e.CalculateLayoutInputVertical());
            PerformLayoutControl(layoutRoot, c => c.SetLayoutVertical());
        }

        static List<T> Live<T>(RectTransform rect)
        {
            var list = new List<T>();
            foreach (T c in rect.GetComponents<T>()) if (!(c is Behaviour b) || b.isActiveAndEnabled) list.Add(c);
            return list;
        }

        static void PerformLayoutCalculation(RectTransform rect, Action<ILayoutElement> action)
        {
            if (rect == null) return;
            List<ILayoutElement> elements = Live<ILayoutElement>(rect);
            if (elements.Count == 0 && rect.GetComponent<LayoutGroup>() == null) return;
            for (int i = 0; i < rect.childCount; i++) PerformLayoutCalculation(rect.GetChild(i) as RectTransform, action);
            foreach (ILayoutElement e in elements) action(e);
        }

        static void PerformLayoutControl(RectTransform rect, Action<ILayoutController> action)
        {
            if (rect == null) return;
            List<ILayoutController> controllers = Live<ILayoutController>(rect);
            if (controllers.Count == 0) return;
            // Only ContentSizeFitter runs ahead of the other controllers here, while Unity runs
            // every ILayoutSelfController first.
            foreach (ILayoutController c in controllers) if (c is ContentSizeFitter) action(c);
            foreach (ILayoutController c in controllers) if (!(c is ContentSizeFitter)) action(c);
            for (int i = 0; i < rect.childCount; i++) PerformLayoutControl(rect.GetChild(i) as RectTransform, action);
        }

        /// Queues a rebuild, for the next canvas update, of the outermost layout group above the rect.
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            RectTransform root = rect;
            for (var parent = root.parent as RectTransform; parent != null && Live<LayoutGroup>(parent).Count > 0; parent = parent.parent as RectTransform)
                root = parent;
            if (root == rect && Live<ILayoutController>(root).Count == 0) return;
            CanvasUpdateRegistry.TryRegisterCanvasElementForLayoutRebuild(new LayoutRebuilder(root));
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement, ILayoutController
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;
        [NonSerialized] protected DrivenRectTransformTracker m_Tracker;
        [NonSerialized] Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;
        [NonSerialized] readonly List<RectTransform> m_RectChildren = new List<RectTransform>();

        public RectOffset padding { get { return m_Padding; } set { SetProperty(ref m_Padding, value); } }
        protected RectTransform rectTransform { get { return transform as RectTransform; } }
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
            // This stub keeps every active child, while Unity also leaves out children whose
            // ILayoutIgnorer reports ignoreLayout.
            m_RectChildren.Clear();
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i) is RectTransform rect && rect.gameObject.activeInHierarchy) m_RectChildren.Add(rect);
            m_Tracker.Clear();
        }
        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        float ILayoutElement.minWidth { get { return m_TotalMinSize.x; } }
        float ILayoutElement.preferredWidth { get { return m_TotalPreferredSize.x; } }
        float ILayoutElement.flexibleWidth { get { return m_TotalFlexibleSize.x; } }
        float ILayoutElement.minHeight { get { return m_TotalMinSize.y; } }
        float ILayoutElement.preferredHeight { get { return m_TotalPreferredSize.y; } }
        float ILayoutElement.flexibleHeight { get { return m_TotalFlexibleSize.y; } }

        protected float GetTotalMinSize(int axis) { return m_TotalMinSize[axis]; }
        protected float GetTotalPreferredSize(int axis) { return m_TotalPreferredSize[axis]; }
        protected float GetTotalFlexibleSize(int axis) { return m_TotalFlexibleSize[axis]; }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float surplusSpace = rectTransform.rect.size[axis] - requiredSpace;
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * GetAlignmentOnAxis(axis);
        }

        protected float GetAlignmentOnAxis(int axis)
        {
            return axis == 0 ? (int)m_ChildAlignment % 3 * 0.5f : (int)m_ChildAlignment / 3 * 0.5f;
        }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos)
        {
            if (rect != null) SetChildAlongAxis(rect, axis, pos, rect.sizeDelta[axis]);
        }

        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect != null) rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if (currentValue == null && newValue == null || currentValue != null && currentValue.Equals(newValue)) return;
            currentValue = newValue;
            SetDirty();
        }

        protected void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { m_Tracker.Clear(); LayoutRebuilder.MarkLayoutForRebuild(rectTransform); base.OnDisable(); }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildForceExpandWidth = true;
        [SerializeField] protected bool m_ChildForceExpandHeight = true;
        [SerializeField] protected bool m_ChildControlWidth = true;
        [SerializeField] protected bool m_ChildControlHeight = true;

        void GetChildSizes(RectTransform child, int axis, out float min, out float preferred, out float flexible)
        {
            if (!(axis == 0 ? m_ChildControlWidth : m_ChildControlHeight)) { min = preferred = child.sizeDelta[axis]; flexible = 0f; }
            else { min = LayoutUtility.GetMinSize(child, axis); preferred = LayoutUtility.GetPreferredSize(child, axis); flexible = LayoutUtility.GetFlexibleSize(child, axis); }
            if (axis == 0 ? m_ChildForceExpandWidth : m_ChildForceExpandHeight) flexible = Mathf.Max(flexible, 1f);
        }

        protected void CalcAlongAxis(int axis, bool isVertical)
        {
            float combinedPadding = axis == 0 ? padding.horizontal : padding.vertical;
            float totalMin = combinedPadding, totalPreferred = combinedPadding, totalFlexible = 0f;
            bool alongOtherAxis = isVertical ^ (axis == 1);
            foreach (RectTransform child in rectChildren)
            {
                float min, preferred, flexible;
                GetChildSizes(child, axis, out min, out preferred, out flexible);
                if (alongOtherAxis)
                {
                    totalMin = Mathf.Max(min + combinedPadding, totalMin);
                    totalPreferred = Mathf.Max(preferred + combinedPadding, totalPreferred);
                    totalFlexible = Mathf.Max(flexible, totalFlexible);
                }
                else { totalMin += min + m_Spacing; totalPreferred += preferred + m_Spacing; totalFlexible += flexible; }
            }
            if (!alongOtherAxis && rectChildren.Count > 0) { totalMin -= m_Spacing; totalPreferred -= m_Spacing; }
            SetLayoutInputForAxis(totalMin, Mathf.Max(totalMin, totalPreferred), totalFlexible, axis);
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            float size = rectTransform.rect.size[axis];
            bool controlSize = axis == 0 ? m_ChildControlWidth : m_ChildControlHeight;
            float alignment = GetAlignmentOnAxis(axis);
            float min, preferred, flexible;
            if (isVertical ^ (axis == 1))
            {
                float innerSize = size - (axis == 0 ? padding.horizontal : padding.vertical);
                foreach (RectTransform child in rectChildren)
                {
                    GetChildSizes(child, axis, out min, out preferred, out flexible);
                    float requiredSpace = Mathf.Clamp(innerSize, min, flexible > 0 ? size : preferred);
                    float startOffset = GetStartOffset(axis, requiredSpace);
                    if (controlSize) SetChildAlongAxis(child, axis, startOffset, requiredSpace);
                    else SetChildAlongAxis(child, axis, startOffset + (requiredSpace - child.sizeDelta[axis]) * alignment);
                }
                return;
            }
            float totalMin = GetTotalMinSize(axis), totalPreferred = GetTotalPreferredSize(axis), totalFlexible = GetTotalFlexibleSize(axis);
            float pos = axis == 0 ? padding.left : padding.top;
            if (totalFlexible == 0 && totalPreferred < size)
                pos = GetStartOffset(axis, totalPreferred - (axis == 0 ? padding.horizontal : padding.vertical));
            float minMaxLerp = totalMin != totalPreferred ? Mathf.Clamp01((size - totalMin) / (totalPreferred - totalMin)) : 0f;
            float itemFlexibleMultiplier = size > totalPreferred && totalFlexible > 0 ? (size - totalPreferred) / totalFlexible : 0f;
            foreach (RectTransform child in rectChildren)
            {
                GetChildSizes(child, axis, out min, out preferred, out flexible);
                float childSize = Mathf.Lerp(min, preferred, minMaxLerp) + flexible * itemFlexibleMultiplier;
                if (controlSize) SetChildAlongAxis(child, axis, pos, childSize);
                else SetChildAlongAxis(child, axis, pos + (childSize - child.sizeDelta[axis]) * alignment);
                pos += childSize + m_Spacing;
            }
        }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override void CalculateLayoutInputHorizontal() { base.CalculateLayoutInputHorizontal(); CalcAlongAxis(0, false); }
        public override void CalculateLayoutInputVertical() { CalcAlongAxis(1, false); }
        public override void SetLayoutHorizontal() { SetChildrenAlongAxis(0, false); }
        public override void SetLayoutVertical() { SetChildrenAlongAxis(1, false); }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Corner { UpperLeft = 0, UpperRight = 1, LowerLeft = 2, LowerRight = 3 }
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] protected Corner m_StartCorner = Corner.UpperLeft;
        [SerializeField] protected Axis m_StartAxis = Axis.Horizontal;
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
        public int constraintCount { get { return m_ConstraintCount; } set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); } }

        int CellsAcross(float size, int axis)
        {
            float step = m_CellSize[axis] + m_Spacing[axis];
            if (step <= 0) return int.MaxValue;
            return Mathf.Max(1, Mathf.FloorToInt((size - (axis == 0 ? padding.horizontal : padding.vertical) + m_Spacing[axis] + 0.001f) / step));
        }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            int minColumns, preferredColumns;
            if (m_Constraint == Constraint.FixedColumnCount) minColumns = preferredColumns = m_ConstraintCount;
            else if (m_Constraint == Constraint.FixedRowCount) minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            else { minColumns = 1; preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count)); }
            SetLayoutInputForAxis(padding.horizontal + (m_CellSize.x + m_Spacing.x) * minColumns - m_Spacing.x,
                padding.horizontal + (m_CellSize.x + m_Spacing.x) * preferredColumns - m_Spacing.x, -1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int minRows;
            if (m_Constraint == Constraint.FixedColumnCount) minRows = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
            else if (m_Constraint == Constraint.FixedRowCount) minRows = m_ConstraintCount;
            else minRows = Mathf.CeilToInt(rectChildren.Count / (float)CellsAcross(rectTransform.rect.size.x, 0));
            float minSpace = padding.vertical + (m_CellSize.y + m_Spacing.y) * minRows - m_Spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal() { SetCellsAlongAxis(0); }
        public override void SetLayoutVertical() { SetCellsAlongAxis(1); }

        void SetCellsAlongAxis(int axis)
        {
            if (axis == 0)
            {
                foreach (RectTransform rect in rectChildren)
                {
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;
                    rect.sizeDelta = m_CellSize;
                }
                return;
            }
            int count = rectChildren.Count;
            int cellCountX, cellCountY;
            if (m_Constraint == Constraint.FixedColumnCount) { cellCountX = m_ConstraintCount; cellCountY = Mathf.CeilToInt(count / (float)cellCountX - 0.001f); }
            else if (m_Constraint == Constraint.FixedRowCount) { cellCountY = m_ConstraintCount; cellCountX = Mathf.CeilToInt(count / (float)cellCountY - 0.001f); }
            else { cellCountX = CellsAcross(rectTransform.rect.size.x, 0); cellCountY = CellsAcross(rectTransform.rect.size.y, 1); }

            int cornerX = (int)m_StartCorner % 2, cornerY = (int)m_StartCorner / 2;
            int cellsPerMainAxis, actualX, actualY;
            if (m_StartAxis == Axis.Horizontal)
            {
                cellsPerMainAxis = cellCountX;
                actualX = Mathf.Clamp(cellCountX, 1, count);
                actualY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            else
            {
                cellsPerMainAxis = cellCountY;
                actualY = Mathf.Clamp(cellCountY, 1, count);
                actualX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(count / (float)cellsPerMainAxis));
            }
            Vector2 required = new Vector2(actualX * m_CellSize.x + (actualX - 1) * m_Spacing.x, actualY * m_CellSize.y + (actualY - 1) * m_Spacing.y);
            Vector2 start = new Vector2(GetStartOffset(0, required.x), GetStartOffset(1, required.y));
            for (int i = 0; i < count; i++)
            {
                int x = m_StartAxis == Axis.Horizontal ? i % cellsPerMainAxis : i / cellsPerMainAxis;
                int y = m_StartAxis == Axis.Horizontal ? i / cellsPerMainAxis : i % cellsPerMainAxis;
                if (cornerX == 1) x = actualX - 1 - x;
                if (cornerY == 1) y = actualY - 1 - y;
                SetChildAlongAxis(rectChildren[i], 0, start.x + (m_CellSize.x + m_Spacing.x) * x, m_CellSize.x);
                SetChildAlongAxis(rectChildren[i], 1, start.y + (m_CellSize.y + m_Spacing.y) * y, m_CellSize.y);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour, ILayoutController
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [SerializeField] protected FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField] protected FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get { return m_HorizontalFit; } set { if (m_HorizontalFit == value) return; m_HorizontalFit = value; SetDirty(); } }

        RectTransform rectTransform { get { return transform as RectTransform; } }

        void HandleSelfFittingAlongAxis(int axis)
        {
            FitMode fitting = axis == 0 ? m_HorizontalFit : m_VerticalFit;
            if (fitting == FitMode.Unconstrained) return;
            float size = fitting == FitMode.MinSize ? LayoutUtility.GetMinSize(rectTransform, axis) : LayoutUtility.GetPreferredSize(rectTransform, axis);
            rectTransform.SetSizeWithCurrentAnchors((RectTransform.Axis)axis, size);
        }

        public virtual void SetLayoutHorizontal() { HandleSelfFittingAlongAxis(0); }
        public virtual void SetLayoutVertical() { HandleSelfFittingAlongAxis(1); }

        void SetDirty() { if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform); }

        protected override void OnEnable() { base.OnEnable(); SetDirty(); }
        protected override void OnDisable() { LayoutRebuilder.MarkLayoutForRebuild(rectTransform); base.OnDisable(); }
    }
}
