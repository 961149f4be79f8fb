internal sealed class ScaledRange : CellRange
{
    int countOfReads = -1;


    public ScaledRange() : base()
    {
    }
    public ScaledRange(int firstRow, int lastRow, int firstColumn, int lastColumn, int rowOffset, int columnOffset, int countOfReads) : base(firstRow, lastRow, firstColumn, lastColumn, rowOffset, columnOffset)
    {
        this.SetCountOfReads(countOfReads);
    }
    public ScaledRange(string start, string end, int rowOffset, int columnOffset, int countOfReads) : base(start, end, rowOffset, columnOffset)
    {
        this.SetCountOfReads(countOfReads);
    }
    public ScaledRange(string start, int rowOffset, int columnOffset, int countOfReads) : base(start, rowOffset, columnOffset)
    {
        this.SetCountOfReads(countOfReads);
    }

    public int GetCountOfReads()
    {
        return this.countOfReads;
    }
    public void SetCountOfReads(int countOfReads)
    {
        this.countOfReads = countOfReads;
    }

    public int GetUpperBound()
    {
        int bound = this.GetFirstRow();
        if (this.GetRowOffset() < 0)
        {
            bound = this.GetLastRow() + (this.GetRowOffset() * this.GetCountOfReads());
        }
        return bound;
    }
    public int GetLowerBound()
    {
        int bound = this.GetLastRow() + (this.GetRowOffset() * this.GetCountOfReads());

        if (this.GetRowOffset() < 0)
        {
            bound = this.GetLastRow();
        }
        else if (this.GetCountOfReads() == -1)
        {
            bound = 63000;
        }

        return bound;
    }

    public int GetLeftBound()
    {
        int bound = this.GetFirstColumn();
        if (this.GetColumnOffset() < 0)
        {
            bound = this.GetLastColumn() + (this.GetColumnOffset() * this.GetCountOfReads());
        }

        return bound;
    }
    public int GetRightBound()
    {
        int bound = this.GetLastColumn() + (this.GetColumnOffset() * this.GetCountOfReads());
        if (this.GetColumnOffset() < 0)
        {
            bound = this.GetLastColumn();
        }
        else if (this.GetCountOfReads() == -1)
        {
            bound = 250;
        }

        return bound;
    }
}
