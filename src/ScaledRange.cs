internal sealed class ScaledRange : CellRange
{
    int multiplier = -1;


    public ScaledRange() : base()
    {
    }
    public ScaledRange(int firstRow, int lastRow, int firstColumn, int lastColumn, int startOffset, int endOffset, int multiplier) : base(firstRow, lastRow, firstColumn, lastColumn, startOffset, endOffset)
    {
        this.SetMultiplier(multiplier);
    }
    public ScaledRange(string start, string end, int startOffset, int endOffset, int multiplier) : base(start, end, startOffset, endOffset)
    {
        this.SetMultiplier(multiplier);
    }
    public ScaledRange(string start, int startOffset, int endOffset, int multiplier) : base(start, startOffset, endOffset)
    {
        this.SetMultiplier(multiplier);
    }

    public int GetMultiplier()
    {
        return this.multiplier;
    }
    public void SetMultiplier(int multiplier)
    {
        this.multiplier = multiplier;
    }

    /// <summary>
    /// The four parts of a region directive after its name: range, row offset, column offset and
    /// count of reads.
    /// </summary>
    public string GetLeft()
    {
        return this.FormatRangeAddress();
    }
    public int GetTop()
    {
        return this.GetStartOffset();
    }
    public int GetRight()
    {
        return this.GetEndOffset();
    }
    public int GetBottom()
    {
        return this.GetMultiplier();
    }

    public int GetUpperBound()
    {
        int bound = this.GetFirstRow();
        if (this.GetStartOffset() < 0)
        {
            bound = this.GetLastRow() + (this.GetStartOffset() * this.GetMultiplier());
        }
        return bound;
    }
    public int GetLowerBound()
    {
        int bound = this.GetLastRow() + (this.GetStartOffset() * this.GetMultiplier());

        if (this.GetStartOffset() < 0)
        {
            bound = this.GetLastRow();
        }
        else if (this.GetMultiplier() == -1)
        {
            bound = 63000;
        }

        return bound;
    }

    public int GetAltUpperBound()
    {
        int bound = this.GetFirstColumn();
        if (this.GetEndOffset() < 0)
        {
            bound = this.GetLastColumn() + (this.GetEndOffset() * this.GetMultiplier());
        }

        return bound;
    }
    public int GetAltLowerBound()
    {
        int bound = this.GetLastColumn() + (this.GetEndOffset() * this.GetMultiplier());
        if (this.GetEndOffset() < 0)
        {
            bound = this.GetLastColumn();
        }
        else if (this.GetMultiplier() == -1)
        {
            bound = 250;
        }

        return bound;
    }
}
