/*
 * Texts of the property grid.
 */
namespace Lorvirix.S7ToExcel
{
    internal static class Resources
    {
        private static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("Lorvirix.S7ToExcel.Resources", typeof(Resources).Assembly);

        internal static string InformationFilesystem
        {
            get { return ResourceManager.GetString("InformationFilesystem"); }
        }
    }
}
