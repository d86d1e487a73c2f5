using System.Collections.Generic;

/// <summary>
/// The 64 values a colour block holds (three base-4 digits) as an 8 by 8 grid, index = row * 8 +
/// column, with the data each index stands for. The split line cuts the grid into two halves, and
/// an index's relative index is the same cell in the other half: with a vertical line 8 (row 1,
/// column 0) and 12 (row 1, column 4).
/// </summary>
public class MatrixSet8X8
{
    public enum SplitLineType
    {
        Verticle,
        Horizontal
    }

    public const int Size = 8;

    public SplitLineType GridSpliter = SplitLineType.Verticle;

    private readonly Dictionary<int, int> matrix = new Dictionary<int, int>();

    public void SetMatrix(Dictionary<int, int> indexToData)
    {
        matrix.Clear();
        foreach (KeyValuePair<int, int> pair in indexToData)
        {
            if (pair.Key >= 0 && pair.Key < Size * Size)
                matrix[pair.Key] = pair.Value;
        }
    }

    /// <summary>
    /// The lowest index standing for the data, or -1 when no index does.
    /// </summary>
    public int GetIndexFromData(int data)
    {
        int result = -1;
        foreach (KeyValuePair<int, int> pair in matrix)
        {
            if (pair.Value == data && (result < 0 || pair.Key < result))
                result = pair.Key;
        }
        return result;
    }

    public int GetRelativeIndex(int index)
    {
        if (index < 0 || index >= Size * Size)
            return index;
        int row = index / Size, column = index % Size, half = Size / 2;
        if (GridSpliter == SplitLineType.Verticle)
            column = column < half ? column + half : column - half;
        else
            row = row < half ? row + half : row - half;
        return row * Size + column;
    }
}
