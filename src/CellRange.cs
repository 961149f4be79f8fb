/*
 * Holds a rectangular sheet range as zero-based first and last row and column indices, plus a row
 * offset and a column offset that are only stored and returned here. Constructors accept two cell
 * strings, one "A1:B2" string, or raw indices. ParseCellCoordinates turns text into indices
 * through NPOI's CellReference, and a missing or unsplittable address leaves -1 in the bounds.
 * FormatRangeAddress turns the indices back into A1 text, and ColumnCount and RowCount give
 * inclusive sizes that subclasses may override.
 */
using System;
using System.Linq;
using NPOI.SS.Util;

public abstract class CellRange
{
    #region Fields
    int firstRow;
    int lastRow;
    int firstColumn;
    int lastColumn;
    int columnOffset;
    int rowOffset;
    /// <summary>
    /// Original text given to the range-string constructor; every other constructor leaves it null.
    /// </summary>
    string rangeText;
    #endregion Fields

    #region Construction
    /// <summary>
    /// Each cell is parsed on its own, so an empty firstCell gives -1 for the first row and column
    /// while lastCell can still be valid.
    /// </summary>
    internal CellRange(string firstCell, string lastCell, int rowOffset, int columnOffset)
    {
        var first = ParseCellCoordinates(firstCell);
        var last = ParseCellCoordinates(lastCell);

        firstRow = first[0];
        firstColumn = first[1];
        lastRow = last[0];
        lastColumn = last[1];

        this.rowOffset = rowOffset;
        this.columnOffset = columnOffset;
    }

    internal CellRange(string range, int rowOffset, int columnOffset)
    {
        this.rangeText = range;

        if (!string.IsNullOrWhiteSpace(range))
        {
            string[] splitted = range.Split(':');
            // Exactly one colon is required: "A1" splits into one part and "A1:B2:C3" into three,
            // and both leave all four bounds at -1.
            if (splitted.Count() == 2)
            {
                var first = ParseCellCoordinates(splitted[0]);
                var last = ParseCellCoordinates(splitted[1]);

                firstRow = first[0];
                firstColumn = first[1];
                lastRow = last[0];
                lastColumn = last[1];
            }
            else
            {
                firstRow = -1;
                firstColumn = -1;
                lastRow = -1;
                lastColumn = -1;
            }
        }
        else
        {
            firstRow = firstColumn = lastRow = lastColumn = -1;
        }

        this.rowOffset = rowOffset;
        this.columnOffset = columnOffset;
    }

    /// <summary>
    /// Leaves every bound and offset at 0, which is cell A1 rather than the -1 marker, and leaves
    /// rangeText null.
    /// </summary>
    internal CellRange()
    {
    }

    internal CellRange(int firstRow, int lastRow, int firstColumn, int lastColumn, int rowOffset, int columnOffset)
    {
        this.lastColumn = lastColumn;
        this.lastRow = lastRow;
        this.firstColumn = firstColumn;
        this.firstRow = firstRow;
        this.rowOffset = rowOffset;
        this.columnOffset = columnOffset;
    }
    #endregion

    #region Gets/Sets/Rules
    public int GetLastColumn()
    {
        return lastColumn;
    }

    public void SetLastColumn(int lastColumn)
    {
        this.lastColumn = lastColumn;
    }

    public int GetFirstColumn()
    {
        return firstColumn;
    }

    public void SetFirstColumn(int firstColumn)
    {
        this.firstColumn = firstColumn;
    }

    public int GetLastRow()
    {
        return lastRow;
    }

    public void SetLastRow(int lastRow)
    {
        this.lastRow = lastRow;
    }

    public int GetFirstRow()
    {
        return firstRow;
    }

    public void SetFirstRow(int firstRow)
    {
        this.firstRow = firstRow;
    }

    public int GetRowOffset()
    {
        return rowOffset;
    }

    public void SetRowOffset(int rowOffset)
    {
        this.rowOffset = rowOffset;
    }

    public int GetColumnOffset()
    {
        return columnOffset;
    }

    public void SetColumnOffset(int columnOffset)
    {
        this.columnOffset = columnOffset;
    }

    public string GetRangeText()
    {
        return rangeText;
    }
    #endregion Gets/Sets/Rules

    #region Other
    internal int[] ParseCellCoordinates(string pos)
    {
        int[] position = new int[2];
        if (!string.IsNullOrEmpty(pos))
        {
            // CellReference gives zero-based indices: "B3" yields row 2, column 1.
            CellReference address = new CellReference(pos);
            position[0] = address.Row;
            position[1] = address.Col;
        }
        else
        {
            position[0] = -1;
            position[1] = -1;
        }
        return position;
    }

    internal string FormatRangeAddress()
    {
        return String.Format("{0}:{1}", new CellReference(GetFirstRow(), GetFirstColumn()).FormatAsString(), new CellReference(GetLastRow(), GetLastColumn()).FormatAsString());
    }

    /// <summary>
    /// Bounds are inclusive: C2:E5 spans columns 2 to 4, so 4 - 2 + 1 = 3.
    /// </summary>
    internal virtual int ColumnCount()
    {
        return GetLastColumn() - GetFirstColumn() + 1;
    }

    internal virtual int RowCount()
    {
        return GetLastRow() - GetFirstRow() + 1;
    }
    #endregion
}
