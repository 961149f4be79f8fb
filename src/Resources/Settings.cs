/*
 * Default settings of a new template.
 */
internal static class Settings
{
    private static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("Settings", typeof(Settings).Assembly);

    internal static string PlcAddress_Default
    {
        get { return ResourceManager.GetString("PlcAddress_Default"); }
    }

    internal static string Syntax_Default
    {
        get { return ResourceManager.GetString("Syntax_Default"); }
    }
}
