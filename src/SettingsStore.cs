/*
 * Loads, rebuilds and saves Config.xml in a configuration folder under the common application-data
 * directory. The document has a fixed ApplicationSettings, settings-section, values skeleton. The
 * two static XmlAttributeSetting entries become attributes in it, and each sheet exporter is
 * stored as a child of the values element. The constructor builds or loads the document, Reload
 * fills the exporter list from the values element, and SaveRegions replaces the file with a
 * freshly built document plus the given exporters. ReadSettingValue reads typed values, using
 * LocateOrCreateAttribute to find each attribute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.XPath;

/// <summary>
/// application settings and sheet definitions stored in an xml file
/// </summary>
internal sealed class SettingsStore {

    #region Construction

    public SettingsStore() {
        this.ReadXML();
    }
    #endregion

    #region Internal Fields

    /// <summary>
    /// Every lookup and save works on this document, so it must be set by ReadXML, Reload or
    /// SaveRegions before any read.
    /// </summary>
    private XDocument _XMLDoc;
    private bool _XMLFileExisting;
    /// <summary>
    /// The values element, under which sheet elements live. It is reassigned after each rebuild or
    /// load.
    /// </summary>
    private XElement _AppConfiguration;
    /// <summary>
    /// Exporters loaded by Reload. The field is null until Reload or SetRegions runs.
    /// </summary>
    private List<PlcExcelExporter> _SheetSettings;

    #endregion

    #region Internal Properties

    /// <summary>
    /// These settings are static, so a value written through one store is seen by every other
    /// instance.
    /// </summary>
    private static XmlAttributeSetting plcAddress = new XmlAttributeSetting("plcaddress", "plcaddress", "Rack=0;Slot=2;Port=102", XmlAttributeSetting.AttributeKind.String, null);
    private static XmlAttributeSetting excelsheetpath = new XmlAttributeSetting("excelsheetpath", "excelsheetpath", "not configured in xml (default)", XmlAttributeSetting.AttributeKind.String, null);

    public static string ProductFolder = "S7ToExcelConfigurator_exe";
    /// <summary>
    /// Resolved once when the type loads. The folder itself is created only by SaveRegions.
    /// </summary>
    public static string DataDirectory = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), string.Format(@"Lorvirix\{0}\Configuration", ProductFolder));
    public static string DataFileName = "Config.xml";

    private void XMLFileExisting() {
        this._XMLFileExisting = File.Exists(Path.Combine(DataDirectory, DataFileName));
    }

    private void CreateXML() {
        // Sets the default text first, because each attribute written below takes its setting's
        // description as its initial value.
        SetSecondarySetting("not configured in xml (default)");

        //create empty xml-dom
        _XMLDoc = new XDocument();

        XElement configSection = new XElement("ApplicationSettings");
        XElement userSection = new XElement("S7ToExcelConfigurator_exe.Properties.Settings");
        XElement valuesSection = new XElement("values");
        configSection.Add(userSection);
        userSection.Add(valuesSection);
        _XMLDoc.Add(configSection);

        XElement oldnode = null;
        XElement tempnode = null;
        string sectionName = null;
        string subSectionName = string.Empty;
        Guid tempguid = default(Guid);

        // Sorting by label and then identifier keeps settings of the same section next to each
        // other, so the loop creates each section element while walking the list.
        var cfg =
            from
                item in GetSettingEntries()
            orderby
                item.GetLabel(),
                item.GetIdentifier()
            select item;

        foreach (XmlAttributeSetting ci in cfg) {
            // A new section element starts when the label differs from the previous setting's, or
            // when the identifier differs from tempguid.
            if (oldnode == null || sectionName != ci.GetLabel() || tempguid != ci.GetIdentifier()) {
                oldnode = new XElement(ci.GetLabel());
                userSection.Add(oldnode);
                sectionName = ci.GetLabel();
            }

            // A setting with a group name gets a nested group element inside its section. A
            // setting without one clears tempnode, so its attribute goes straight onto the section
            // element.
            if ((!string.IsNullOrWhiteSpace(ci.GetGroupName())) && ci.GetGroupName() != subSectionName && tempguid != ci.GetIdentifier()) {
                tempnode = new XElement(ci.GetGroupName());
                oldnode.Add(tempnode);
            } else if (string.IsNullOrWhiteSpace(ci.GetGroupName())) {
                tempnode = null;
                subSectionName = null;
            }

            XAttribute tattr = new XAttribute(ci.GetAttributeName(), ci.GetDescription());

            if (tempnode != null) {
                tempnode.Add(tattr);
            } else {
                oldnode.Add(tattr);
            }

            // The setting keeps a reference to the XAttribute it was written to.
            ci.SetAttribute(tattr);
        }
    }

    private void ReadXML() {
        XMLFileExisting();
        if (_XMLFileExisting) {
            // An existing file is taken as is, and no default entries are added to it.
            _XMLDoc = XDocument.Load(Path.Combine(DataDirectory, DataFileName));
        } else {
            CreateXML();
            CreateAppSettings();
        }
        //setting valuesection
        SetSettingsElement(_XMLDoc.XPathSelectElement(string.Format("{0}/{1}/values", "ApplicationSettings", "S7ToExcelConfigurator_exe.Properties.Settings")));
    }

    private void CreateAppSettings() {
        GetPrimarySetting().CompareTo("config.xlsx");
    }

    public void Reload() {
        // The list is replaced before loading because the loop below appends to it, so calling
        // Reload twice does not duplicate sheets.
        SetRegions(new List<PlcExcelExporter>());
        if (File.Exists(Path.Combine(DataDirectory, DataFileName))) {
            _XMLDoc = XDocument.Load(Path.Combine(DataDirectory, DataFileName));
        } else {
            CreateXML();
            // The fresh document has no sheet elements, so in this branch the list ends with
            // exactly this one default exporter.
            GetRegions().Add(new PlcExcelExporter());
        }
        //setting valuesection
        SetSettingsElement(_XMLDoc.XPathSelectElement(string.Format("{0}/{1}/{2}", "ApplicationSettings", "S7ToExcelConfigurator_exe.Properties.Settings", "values")));
        foreach (XElement node in this.GetSettingsElement().Elements("sheet")) {
            // Each sheet element becomes one exporter, in document order.
            _SheetSettings.Add(new PlcExcelExporter(node));
        }
    }

    public void SaveRegions(List<PlcExcelExporter> SourceSheets) {
        //first, delete the file!

        if (File.Exists(Path.Combine(DataDirectory, DataFileName))) {
            // The old file is removed and the whole document is rebuilt from the setting entries.
            // Anything in the file not produced here, settings or sheets, is gone after the save.
            File.Delete(Path.Combine(DataDirectory, DataFileName));
        }

        //create empty xml-dom
        _XMLDoc = new XDocument();

        XElement configSection = new XElement("ApplicationSettings");
        XElement userSection = new XElement("S7ToExcelConfigurator_exe.Properties.Settings");
        XElement valuesSection = new XElement("values");
        configSection.Add(userSection);
        userSection.Add(valuesSection);
        _XMLDoc.Add(configSection);

        XElement oldnode = null;
        XElement tempnode = null;
        string sectionName = null;
        string subSectionName = string.Empty;
        Guid tempguid = default(Guid);

        var cfg =
            from
                item in GetSettingEntries()
            orderby
                item.GetLabel(),
                item.GetIdentifier()
            select item;

        // Same section and group layout as CreateXML, so a saved file matches a freshly created
        // one apart from the values and the sheets.
        foreach (XmlAttributeSetting ci in cfg) {
            if (oldnode == null || sectionName != ci.GetLabel() || tempguid != ci.GetIdentifier()) {
                oldnode = new XElement(ci.GetLabel());
                userSection.Add(oldnode);
                sectionName = ci.GetLabel();
            }

            if (!string.IsNullOrWhiteSpace(ci.GetGroupName()) && ci.GetGroupName() != subSectionName && tempguid != ci.GetIdentifier()) {
                tempnode = new XElement(ci.GetGroupName());
                oldnode.Add(tempnode);
            } else if (string.IsNullOrWhiteSpace(ci.GetGroupName())) {
                tempnode = null;
                subSectionName = null;
            }

            XAttribute tattr = new XAttribute(ci.GetAttributeName(), ci.GetAttributeValue());
            if (tempnode != null) {
                tempnode.Add(tattr);
            } else {
                oldnode.Add(tattr);
            }

            ci.SetAttribute(tattr);
        }
        // Points the settings element at the new values node before appending, so the sheets land
        // in the document being saved.
        this.SetSettingsElement(_XMLDoc.Element("ApplicationSettings").Element("S7ToExcelConfigurator_exe.Properties.Settings").Element("values"));
        foreach (PlcExcelExporter sheet in SourceSheets) {
            this.GetSettingsElement().Add(sheet.BuildSettingsXml());
        }
        // The first save on a machine creates the whole folder chain.
        if (!Directory.Exists(DataDirectory)) {
            Directory.CreateDirectory(DataDirectory);
        }
        _XMLDoc.Save(Path.Combine(DataDirectory, DataFileName));
    }

    public static List<XmlAttributeSetting> GetSettingEntries() {
        // Returns a new list on each call, but it holds the same two static setting objects.
        return new List<XmlAttributeSetting> {
            plcAddress,
            excelsheetpath
        };
    }

    public XElement GetSettingsElement() {
        return this._AppConfiguration;
    }

    public void SetSettingsElement(XElement e) {
        this._AppConfiguration = e;
    }

    public string GetSecondarySetting() {
        // Reads through the document each time and copies the stored text into the static setting.
        return (string)ReadSettingValue(excelsheetpath);
    }

    public void SetSecondarySetting(string value) {
        excelsheetpath.SetDescription(value);
        excelsheetpath.SetAttributeValue(value);
    }

    public string GetPrimarySetting() {
        return (string)ReadSettingValue(plcAddress);
    }

    public void SetPrimarySetting(string value) {
        plcAddress.SetAttributeValue(value);
    }

    public static string GetProductName() {
        // Uses the product attribute of the executing assembly, or an empty string when it has
        // none.
        var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);
        if (attributes.Length == 0) {
            return string.Empty;
        }
        return ((AssemblyProductAttribute)attributes[0]).Product;
    }

    public List<PlcExcelExporter> GetRegions() {
        return _SheetSettings;
    }

    public void SetRegions(List<PlcExcelExporter> e) {
        _SheetSettings = e;
    }

    public static bool ApplyDefaultValue(XmlAttributeSetting cv) {
        // Only Encrypted settings change: their current value is replaced by its encrypted form.
        // The method always returns true.
        if (cv.GetKind() == XmlAttributeSetting.AttributeKind.Encrypted) {
            string value = cv.GetAttributeValue();
            cv.SetAttributeValue(RijndaelHelper.Encrypt(value, "ENCRYPTION_KEY_PLACEHOLDER"));
        }
        return true;
    }

    public object ReadSettingValue(XmlAttributeSetting cv) {
        XElement tmpelem = null;
        object readvalue = null;
        // Any failure while locating or converting is caught. The setting's value then falls back
        // to its description and null is returned, so callers casting to string get null rather
        // than an exception.
        try {
            XAttribute tmpatt;
            this.LocateOrCreateAttribute(cv, out tmpelem, out tmpatt);

            //read from xml
            cv.SetAttributeValue(tmpelem.Attribute(cv.GetAttributeName()).Value);

            // Int values go through Convert.ToInt32: the text 12 yields 12, while non-numeric text
            // throws and ends in the catch below.
            if (cv.GetKind() == XmlAttributeSetting.AttributeKind.Int) {
                readvalue = Convert.ToInt32(cv.GetAttributeValue());
            } else if (cv.GetKind() == XmlAttributeSetting.AttributeKind.Encrypted) {
                // If decryption fails, the attribute text bound to the setting is returned
                // unchanged.
                try {
                    readvalue = RijndaelHelper.Decrypt(cv.GetAttributeValue(), "ENCRYPTION_KEY_PLACEHOLDER");
                } catch {
                    readvalue = cv.GetAttribute().Value;
                }
            } else if (cv.GetKind() == XmlAttributeSetting.AttributeKind.String) {
                readvalue = cv.GetAttributeValue();
            }
        } catch (Exception ex) {
            Console.WriteLine("Value reading failed!" + ex.Message);
            cv.SetAttributeValue(cv.GetDescription());
        }
        return readvalue;
    }

    public void LocateOrCreateAttribute(XmlAttributeSetting cv, out XElement elem, out XAttribute att) {
        string strNode = string.Empty;

        //this is a complex one, because a section can be divided into nodes and subnodes.  
        if (cv.GetLabel() == "S7ToExcelConfigurator_exe.Properties.Settings")
            strNode = string.Format("{0}/{1}/values", "ApplicationSettings", "S7ToExcelConfigurator_exe.Properties.Settings");
        else if (string.IsNullOrWhiteSpace(cv.GetGroupName()))
            strNode = string.Format("{0}/{1}/{2}", "ApplicationSettings", "S7ToExcelConfigurator_exe.Properties.Settings", cv.GetLabel());
        else
            strNode = string.Format("{0}/{1}/{2}/{3}", "ApplicationSettings", "S7ToExcelConfigurator_exe.Properties.Settings", cv.GetLabel(), cv.GetGroupName());

        elem = this._XMLDoc.XPathSelectElement(strNode);

        // Even when the element is found, att is null if the element lacks the attribute.
        if (elem != null) {
            att = elem.Attribute(cv.GetAttributeName());
        } else {
            // Otherwise elem stays null, and a group-named element holding the attribute, with the
            // description as its value, is appended to the values element. LINQ to XML throws if
            // that name is empty.
            XElement telem = new XElement(cv.GetGroupName());
            this.GetSettingsElement().Add(telem);
            att = new XAttribute(cv.GetAttributeName(), cv.GetDescription());
            telem.Add(att);
        }
    }

    #endregion
}
