/*
 * Texts of the main window.
 */
namespace S7ToExcel.Resources
{
    internal static class UI
    {
        private static readonly System.Resources.ResourceManager ResourceManager = new System.Resources.ResourceManager("S7ToExcel.Resources.UI", typeof(UI).Assembly);

        internal static string FileDialog_Filter
        {
            get { return ResourceManager.GetString("FileDialog_Filter"); }
        }

        internal static string GUI_InvalidParamterException_Msg
        {
            get { return ResourceManager.GetString("GUI_InvalidParamterException_Msg"); }
        }

        internal static string GUI_InvalidParamterException_Param
        {
            get { return ResourceManager.GetString("GUI_InvalidParamterException_Param"); }
        }

        internal static string InformationPage_LinkOpenError
        {
            get { return ResourceManager.GetString("InformationPage_LinkOpenError"); }
        }

        internal static string InvalidPropertyValue_Caption
        {
            get { return ResourceManager.GetString("InvalidPropertyValue_Caption"); }
        }

        internal static string InvalidPropertyValue_Message
        {
            get { return ResourceManager.GetString("InvalidPropertyValue_Message"); }
        }

        internal static string LanguageDE_ID
        {
            get { return ResourceManager.GetString("LanguageDE_ID"); }
        }

        internal static string LanguageEN_ID
        {
            get { return ResourceManager.GetString("LanguageEN_ID"); }
        }

        internal static string Link_BugReport
        {
            get { return ResourceManager.GetString("Link_BugReport"); }
        }

        internal static string Link_License
        {
            get { return ResourceManager.GetString("Link_License"); }
        }

        internal static string PLC_Polling
        {
            get { return ResourceManager.GetString("PLC_Polling"); }
        }

        internal static string XMLFileNameStructure
        {
            get { return ResourceManager.GetString("XMLFileNameStructure"); }
        }
    }
}
