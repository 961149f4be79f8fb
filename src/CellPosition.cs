using NPOI.SS.UserModel;


internal sealed class CellPosition
{
    int row;
    int column;
    bool found;
    internal CellPosition(int row, int column, bool found)
    {
        this.SetRow(row);
        this.SetColumn(column);
        this.SetFound(found);
    }

    internal int GetRow()
    {
        return this.row;
    }
    internal void SetRow(int row)
    {
        this.row = row;
    }

    internal int GetColumn()
    {
        return this.column;
    }
    internal void SetColumn(int column)
    {
        this.column = column;
    }

    internal bool IsFound()
    {
        return this.found;
    }
    internal void SetFound(bool found)
    {
        this.found = found;
    }
}
