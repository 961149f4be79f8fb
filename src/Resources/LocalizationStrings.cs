/*
 * Names of the variable rules.
 */
internal static class LocalizationStrings
{
    private static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("LocalizationStrings", typeof(LocalizationStrings).Assembly);

    internal static string PlcAddress
    {
        get { return ResourceManager.GetString("PlcAddress"); }
    }

    internal static string ColumnIndex
    {
        get { return ResourceManager.GetString("ColumnIndex"); }
    }

    internal static string DataType
    {
        get { return ResourceManager.GetString("DataType"); }
    }

    internal static string HrPositionInFile
    {
        get { return ResourceManager.GetString("HrPositionInFile"); }
    }

    internal static string HrDescription
    {
        get { return ResourceManager.GetString("HrDescription"); }
    }

    internal static string Unit
    {
        get { return ResourceManager.GetString("Unit"); }
    }

    internal static string ExpressionParameter
    {
        get { return ResourceManager.GetString("ExpressionParameter"); }
    }

    internal static string ConversionDecimalPlaces
    {
        get { return ResourceManager.GetString("ConversionDecimalPlaces"); }
    }

    internal static string ConversionFactor
    {
        get { return ResourceManager.GetString("ConversionFactor"); }
    }

    internal static string ConversionValueBase
    {
        get { return ResourceManager.GetString("ConversionValueBase"); }
    }

    internal static string ConversionOffsetBase
    {
        get { return ResourceManager.GetString("ConversionOffsetBase"); }
    }

    internal static string CodingORRange
    {
        get { return ResourceManager.GetString("CodingORRange"); }
    }

    internal static string CodingByteX
    {
        get { return ResourceManager.GetString("CodingByteX"); }
    }
}
