/*
 * The unit format of a tag definition.
 */
internal sealed class FormatInfo
{
    private string unit;

    public FormatInfo(string unit)
    {
        this.unit = unit;
    }
}
