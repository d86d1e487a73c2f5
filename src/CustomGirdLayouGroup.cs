using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A grid that lays children out in pages of MaxCount items; each page is filled row by row and the
/// next page starts to the right.
/// </summary>
public class CustomGirdLayouGroup : LayoutGroup
{
    public int MaxCount=1;
    [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
    public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }

    [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
    public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();
        int minColumns = 0;
        int preferredColumns = 0;

        minColumns = 1;
        // The preferred width makes the grid roughly square, for example 10 children give 4
        // columns.
        preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));

        SetLayoutInputForAxis(
            padding.horizontal + (cellSize.x + spacing.x) * (float)minColumns - spacing.x,
            padding.horizontal + (cellSize.x + spacing.x) * (float)preferredColumns - spacing.x,
            -1, 0);
    }

    public override void SetLayoutHorizontal()
    {
        SetCellsAlongAxis(0);
    }

    public override void CalculateLayoutInputVertical()
    {
        int minRows = 0;
        float width = rectTransform.rect.size.x;
        // The 0.001 stops float rounding from dropping a column that fits exactly.
        int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        minRows = Mathf.CeilToInt(rectChildren.Count / (float)cellCountX);

        float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
        SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
    }

    public override void SetLayoutVertical()
    {
        SetCellsAlongAxis(1);
    }

    private void SetCellsAlongAxis(int axis)
    {
        // Normally a Layout Controller should only set horizontal values when invoked for the horizontal axis
        // and only vertical values when invoked for the vertical axis.
        // However, in this case we set both the horizontal and vertical position when invoked for the vertical axis.
        // Since we only set the horizontal position and not the size, it shouldn't affect children's layout,
        // and thus shouldn't break the rule that all horizontal layout must be calculated before all vertical layout.

        if (axis == 0)
        {
            // Only set the sizes when invoked for horizontal axis, not the positions.
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform rect = rectChildren[i];

                m_Tracker.Add(this, rect,
                DrivenTransformProperties.Anchors |
                DrivenTransformProperties.AnchoredPosition |
                DrivenTransformProperties.SizeDelta);

                // The top-left anchor lets positions be measured down and right from the top-left
                // corner.
                rect.anchorMin = Vector2.up;
                rect.anchorMax = Vector2.up;
                rect.sizeDelta = cellSize;
            }
            return;
        }

        float width = rectTransform.rect.size.x;
        float height = rectTransform.rect.size.y;

        int cellCountX = 1;
        int cellCountY = 1;

        // A step of zero or less counts as unlimited cells on that axis.
        if (cellSize.x + spacing.x <= 0)
            cellCountX = int.MaxValue;
        else
            cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));

        if (cellSize.y + spacing.y <= 0)
            cellCountY = int.MaxValue;
        else
            cellCountY = Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
        int actualCellCountX, actualCellCountY;

        actualCellCountX = Mathf.Clamp(cellCountX, 1, rectChildren.Count);
        actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(rectChildren.Count / (float)cellCountX));

        Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
                );
        Vector2 startOffset = new Vector2(
                GetStartOffset(0, requiredSpace.x),
                GetStartOffset(1, requiredSpace.y)
                );

        for (int i = 0; i < rectChildren.Count; i++)
        {
            // The index inside the current page.
            int mMaxCount = i % MaxCount;

            // The column offset for page number floor(i / MaxCount) is MaxCount / actualCellCountY
            // columns, using integer division. For example, MaxCount 6 with 2 rows moves each page
            // 3 columns.
            int num = MaxCount / actualCellCountY * Mathf.FloorToInt((float)i / (float)MaxCount);

            int column = mMaxCount % cellCountX + num;
            // Rows restart at 0 on every page, so a page with more rows than fit will overflow the
            // rect.
            int row = mMaxCount / cellCountX;

            var pos = new Vector2(startOffset.x + (cellSize[0] + spacing[0]) * column,
                                     startOffset.y + (cellSize[1] + spacing[1]) * row);

            SetChildAlongAxis(rectChildren[i], 0, pos.x, cellSize[0]);
            SetChildAlongAxis(rectChildren[i], 1, pos.y, cellSize[1]);
        }
    }
}
