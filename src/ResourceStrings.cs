/*
 * The program's hidden string table. Its texts are not part of this source: for each id it returns
 * an opaque token made from the id alone (always the same, letters and digits only, starting with a
 * letter), so the program runs with the tokens where the texts stood.
 */
internal static class ResourceStrings
{
    public static string Get(int id)
    {
        return "S" + unchecked((uint)id).ToString("X8");
    }

    public static string GetString(int id)
    {
        return Get(id);
    }

    public static string abp(int id)
    {
        return Get(id);
    }
}
