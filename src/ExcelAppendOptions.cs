using System.ComponentModel;

/// <summary>
/// Settings for appending a region of a sheet.
/// </summary>
[TypeConverter(typeof(ReadRangeConverter))]
internal sealed class ExcelAppendOptions
{
    /// <summary>
    /// Row offset.
    /// </summary>
    private int rowOffset;

    /// <summary>
    /// Column offset.
    /// </summary>
    private int colOffset;

    /// <summary>
    /// Max. count of entries.
    /// </summary>
    private int countOfReads;

    /// <summary>
    /// Region to append.
    /// </summary>
    private string region = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExcelAppendOptions"/> class.
    /// </summary>
    public ExcelAppendOptions()
    {
    }

    /// <summary>
    /// Gets -or- sets the region which should be appended.
    /// </summary>
    [LocalizedDescription("Region which should be appended. Format: StartColumn StartRow: EndColum EndRow e.g. A2:I5")]
    [LocalizedDisplayName("Region")]
    public string Region
    {
        get
        {
            return this.region;
        }

        set
        {
            this.region = value;
        }
    }

    /// <summary>
    /// Gets -or- sets the row offset for the next entry.
    /// </summary>
    [LocalizedDescription("Row offset for the next entry. If you have 5 rows and you want to append it in row direction, you have to insert at least offset from 5")]
    [LocalizedDisplayName("Row Offset")]
    public int RowOffset
    {
        get
        {
            return this.rowOffset;
        }

        set
        {
            this.rowOffset = value;
        }
    }

    /// <summary>
    /// Gets -or- sets the column offset for the next entry.
    /// </summary>
    [LocalizedDescription("Column offset for the next entry. If you have 10 columns and you want to append it in column direction you have to insert at least offset from 10")]
    [LocalizedDisplayName("Col Offset")]
    public int ColOffset
    {
        get
        {
            return this.colOffset;
        }

        set
        {
            this.colOffset = value;
        }
    }

    /// <summary>
    /// Gets -or- sets the max. count of entries before a new file is generated.
    /// </summary>
    [LocalizedDescription("Max. count of entries before a new file will be generated. Conditions for new file: filename change or max count of entries reached")]
    [LocalizedDisplayName("max. count of entries")]
    public int CountOfReads
    {
        get
        {
            return this.countOfReads;
        }

        set
        {
            this.countOfReads = value;
        }
    }

    /// <summary>
    /// Clears <see cref="Region"/>.
    /// </summary>
    public void ResetRegion()
    {
        this.Region = null;
    }

    /// <summary>
    /// Clears <see cref="RowOffset"/>.
    /// </summary>
    public void ResetRowOffset()
    {
        this.RowOffset = 0;
    }

    /// <summary>
    /// Clears <see cref="ColOffset"/>.
    /// </summary>
    public void ResetColOffset()
    {
        this.ColOffset = 0;
    }

    /// <summary>
    /// Clears <see cref="CountOfReads"/>.
    /// </summary>
    public void ResetCountOfReads()
    {
        this.CountOfReads = -1;
    }

    /// <summary>
    /// Determines, whether <see cref="Region"/> should be serialized.
    /// </summary>
    /// <returns>Always false.</returns>
    private bool ShouldSerializeRegion()
    {
        return false;
    }

    /// <summary>
    /// Determines, whether <see cref="RowOffset"/> should be serialized.
    /// </summary>
    /// <returns>Always false.</returns>
    private bool ShouldSerializeRowOffset()
    {
        return false;
    }

    /// <summary>
    /// Determines, whether <see cref="ColOffset"/> should be serialized.
    /// </summary>
    /// <returns>Always false.</returns>
    private bool ShouldSerializeColOffset()
    {
        return false;
    }

    /// <summary>
    /// Determines, whether <see cref="CountOfReads"/> should be serialized.
    /// </summary>
    /// <returns>Always false.</returns>
    private bool ShouldSerializeCountOfReads()
    {
        return false;
    }
}
