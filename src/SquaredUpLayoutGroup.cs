/*
 * Grid layout in which the first child spans a firstElementScale-by-firstElementScale block of
 * cells (2 by 2 by default) at the grid origin. The next children fill the remaining cells of
 * those first rows, and the rest continue as a plain grid. The horizontal input pass counts
 * columns from the child count alone, while the vertical pass counts the large child as
 * firstElementScale squared cells. SetLayoutHorizontal only sizes the children; SetLayoutVertical
 * positions them and enlarges the first one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SquaredUpLayoutGroup : LayoutGroup
{
    public enum Corner
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3
    }

    public enum Axis
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum Constraint
    {
        Flexible = 0,
        FixedColumnCount = 1,
        FixedRowCount = 2
    }

    /// <summary>
    /// Not serialized, so these stay at upper left and horizontal unless code in this class or a
    /// subclass sets them.
    /// </summary>
    protected Corner m_StartCorner = Corner.UpperLeft;
    protected Axis m_StartAxis = Axis.Horizontal;
    [SerializeField]
    protected Vector2 m_CellSize = new Vector2(100, 100);
    [SerializeField]
    protected Vector2 m_Spacing = Vector2.zero;
    [SerializeField]
    protected Constraint m_Constraint = Constraint.Flexible;
    [SerializeField]
    protected int m_ConstraintCount = 2;

    /// <summary>
    /// Side length, in cells, of the square block taken by the first child.
    /// </summary>
    protected int firstElementScale = 2;

    private Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }
    private Axis startAxis { get { return m_StartAxis; } set { SetProperty(ref m_StartAxis, value); } }
    public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
    public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
    public Constraint constraint { get { return m_Constraint; } set { SetProperty(ref m_Constraint, value); } }
    /// <summary>
    /// Clamped to at least 1 so the divisions by the constraint count stay valid.
    /// </summary>
    public int constraintCount { get { return m_ConstraintCount; } set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); } }

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();
        
        int minColumns = 0;
        int preferredColumns = 0;
        if (m_Constraint == Constraint.FixedColumnCount)
        {
            minColumns = preferredColumns = m_ConstraintCount;
        }
        else if (m_Constraint == Constraint.FixedRowCount)
        {
            // The 0.001 subtraction keeps float error from rounding an exact multiple up; e.g. 6
            // children in 2 rows give ceil(2.999) = 3 columns.
            minColumns = preferredColumns = Mathf.CeilToInt(rectChildren.Count / (float)m_ConstraintCount - 0.001f);
        }
        else
        {
            minColumns = 1;
            // Flexible mode prefers a square grid: 10 children give ceil(sqrt(10)) = 4 columns.
            preferredColumns = Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count));
        }

        SetLayoutInputForAxis(
            padding.horizontal + (cellSize.x + spacing.x) * minColumns - spacing.x,
            padding.horizontal + (cellSize.x + spacing.x) * preferredColumns - spacing.x,
            -1, 0);
    }

    public override void CalculateLayoutInputVertical()
    {
        int minRows = 0;
        // The first child counts as firstElementScale squared cells, which adds 3 with the default
        // scale of 2. E.g. 5 children in 4 fixed columns give 8 cells and 2 rows; no children give
        // 0 cells.
        int cellCount = rectChildren.Count > 0 ? rectChildren.Count + firstElementScale * firstElementScale - 1 : 0;
        if (m_Constraint == Constraint.FixedColumnCount)
        {
            minRows = Mathf.CeilToInt(cellCount / (float)m_ConstraintCount - 0.001f);
        }
        else if (m_Constraint == Constraint.FixedRowCount)
        {
            minRows = m_ConstraintCount;
        }
        else
        {
            float width = rectTransform.rect.size.x;
            // Columns that fit the current width: width 430, horizontal padding 20, cell 100 and
            // spacing 10 give floor(420 / 110) = 3.
            int cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
            minRows = Mathf.CeilToInt(cellCount / (float)cellCountX - 0.001f);
        }

        float minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
        SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
    }

    public override void SetLayoutHorizontal()
    {
        SetCellsAlongAxis(0);
    }

    public override void SetLayoutVertical()
    {
        SetCellsAlongAxis(1);
    }

    private void SetCellsAlongAxis(int axis)
    {
        if (axis == 0)
        {
            // Only set the sizes when invoked for horizontal axis, not the positions.
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform rect = rectChildren[i];

                // Registering with the tracker marks anchors, position and size as driven by this
                // layout, so the layout controls them instead of manual edits.
                m_Tracker.Add(this, rect,
                    DrivenTransformProperties.Anchors |
                    DrivenTransformProperties.AnchoredPosition |
                    DrivenTransformProperties.SizeDelta);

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
        if (m_Constraint == Constraint.FixedColumnCount)
        {
            cellCountX = m_ConstraintCount;
            cellCountY = Mathf.CeilToInt(rectChildren.Count / (float)cellCountX - 0.001f);
        }
        else if (m_Constraint == Constraint.FixedRowCount)
        {
            cellCountY = m_ConstraintCount;
            cellCountX = Mathf.CeilToInt(rectChildren.Count / (float)cellCountY - 0.001f);
        }
        else
        {
            // A zero or negative step per cell makes the division meaningless, so the count is
            // left unbounded instead.
            if (cellSize.x + spacing.x <= 0)
                cellCountX = int.MaxValue;
            else
                cellCountX = Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));

            if (cellSize.y + spacing.y <= 0)
                cellCountY = int.MaxValue;
            else
                cellCountY = Mathf.Max(1, Mathf.FloorToInt((height - padding.vertical + spacing.y + 0.001f) / (cellSize.y + spacing.y)));
        }

        // The Corner values encode the corner as bits: value % 2 selects right and value / 2
        // selects lower, e.g. LowerRight = 3 gives 1 and 1.
        int cornerX = (int)startCorner % 2;
        int cornerY = (int)startCorner / 2;

        int cellsPerMainAxis, actualCellCountX, actualCellCountY;
        if (startAxis == Axis.Horizontal)
        {
            cellsPerMainAxis = cellCountX;
            // The actual counts are clamped to what the children fill; they set the block size
            // used for alignment and mirroring.
            actualCellCountX = Mathf.Clamp(cellCountX, 1, rectChildren.Count);
            actualCellCountY = Mathf.Clamp(cellCountY, 1, Mathf.CeilToInt(rectChildren.Count / (float)cellsPerMainAxis));
        }
        else
        {
            cellsPerMainAxis = cellCountY;
            actualCellCountY = Mathf.Clamp(cellCountY, 1, rectChildren.Count);
            actualCellCountX = Mathf.Clamp(cellCountX, 1, Mathf.CeilToInt(rectChildren.Count / (float)cellsPerMainAxis));
        }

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
            int positionX = 0;
            int positionY = 0;
            // Number of children that fit beside the large block in its rows: with 4 cells per
            // main axis and scale 2, 4*2 - 4 + 1 = 5, i.e. the large child plus two columns by two
            // rows.
            int elementCount = cellsPerMainAxis * firstElementScale - firstElementScale * firstElementScale + 1;
            if (i < elementCount)
            {
                if (i == 0)
                {
                    positionX = 0;
                    positionY = 0;
                }
                else
                {
                    if (startAxis == Axis.Horizontal)
                    {
                        // Fills the cells to the right of the block row by row: with 4 columns,
                        // children 1 to 4 land at (2,0), (3,0), (2,1) and (3,1).
                        positionX = (i - 1) % (cellsPerMainAxis - firstElementScale) + firstElementScale;
                        positionY = (i - 1) / (cellsPerMainAxis - firstElementScale);
                    }
                    else
                    {
                        positionX = (i - 1) % (cellsPerMainAxis - firstElementScale) + firstElementScale;
                        positionY = (i - 1) / (cellsPerMainAxis - firstElementScale);
                    }
                }
            }
            else
            {
                if (startAxis == Axis.Horizontal)
                {
                    // After the block rows the grid restarts at column 0: with 4 columns, child 5
                    // lands at (0,2) and child 9 at (0,3).
                    positionX = (i - elementCount) % cellsPerMainAxis;
                    positionY = (i - elementCount) / cellsPerMainAxis + firstElementScale;
                }
                else
                {
                    positionX = (i - elementCount) / cellsPerMainAxis + firstElementScale;
                    positionY = (i - elementCount) % cellsPerMainAxis;
                }
            }

            // Mirrors the index for right or lower start corners using the actual grid size.
            if (cornerX == 1)
                positionX = actualCellCountX - 1 - positionX;
            if (cornerY == 1)
                positionY = actualCellCountY - 1 - positionY;

            // The first child spans firstElementScale cells plus one spacing, e.g. 100-wide cells
            // with spacing 10 give 210. With the default scale of 2 this covers exactly the gap
            // between its two cells.
            SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0] * (i != 0 ? 1 : firstElementScale) + (i != 0 ? 0 : spacing[0]));
            SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1] * (i != 0 ? 1 : firstElementScale) + (i != 0 ? 0 : spacing[1]));
        }
    }
}
