/*
 * Messages of the region checks.
 */
internal static class Resource
{
    private static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("Resource", typeof(Resource).Assembly);

    internal static string ColumnOffsetOutOfRange
    {
        get { return ResourceManager.GetString("ColumnOffsetOutOfRange"); }
    }

    internal static string CountOfReadIsNotSet
    {
        get { return ResourceManager.GetString("CountOfReadIsNotSet"); }
    }

    internal static string Date
    {
        get { return ResourceManager.GetString("Date"); }
    }

    internal static string Date1
    {
        get { return ResourceManager.GetString("Date1"); }
    }

    internal static string MaxColumnsOfSheetOutOfRange
    {
        get { return ResourceManager.GetString("MaxColumnsOfSheetOutOfRange"); }
    }

    internal static string MaxRowsOfSheetOutOfRange
    {
        get { return ResourceManager.GetString("MaxRowsOfSheetOutOfRange"); }
    }

    internal static string OQLMergeIsNotSet
    {
        get { return ResourceManager.GetString("OQLMergeIsNotSet"); }
    }

    internal static string RowOffsetOutOfRange
    {
        get { return ResourceManager.GetString("RowOffsetOutOfRange"); }
    }
}
