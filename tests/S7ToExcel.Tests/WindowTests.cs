/*
 * The jobs of the main window, run on the window as the program joins it: start, open, select,
 * edit, save, reload, run once, open files and links, language, dialogs, clear, close, error
 * report and autostart.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvirix.S7ToExcel;
using Xunit;

public class WindowTests
{
    private static string Refused = ResourceStrings.Get(-1266349420);

    private static TreeView Tree(MainForm form)
    {
        return (TreeView)TestSupport.Field(form, "templateTree");
    }

    private static PropertyGrid Grid(MainForm form)
    {
        return (PropertyGrid)TestSupport.Field(form, "propertyGrid");
    }

    private static void Click(MainForm form, string handler)
    {
        TestSupport.Call(form, handler, form, EventArgs.Empty);
    }

    private static string NewTemplate(out string folder, string ip = "127.0.0.1")
    {
        folder = TestSupport.NewFolder();
        return TestSupport.WriteTemplate(folder, TestSupport.Settings(folder, ip), new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
    }

    [Fact]
    public void StartReportsTheRefusedLicenceAndOpensTheLastTemplate()
    {
        Assert.False(MainApplication.GetLicense().IsValid);
        Assert.NotNull(new MainApplication().ProductIcon);
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            Assert.False(Bootstrap.IsLicensed());
            Assert.Contains(Refused, TestSupport.Log(form));
            TreeNode node = Tree(form).Nodes.Cast<TreeNode>().Single();
            Assert.Equal("template.xls", node.Text);
            Assert.Equal(new[] { "Data" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
        }, template);
    }

    [Fact]
    public void OpeningAFileOfTheWrongKindGivesAMessageAndATemplateOpens()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            TestSupport.Call(form, "LoadProjectFile", -1, Path.Combine(folder, "notes.txt"));
            Assert.Equal(S7ToExcel.Resources.UI.XMLFileNameStructure, TestSupport.Log(form).Last());
            Assert.Empty(Tree(form).Nodes);

            TestSupport.Call(form, "LoadProjectFile", -1, template);
            Assert.Equal("template.xls", Tree(form).Nodes[0].Text);
            Assert.Equal("127.0.0.1", form.GetViewAt(0).CurrentSettings().PlcIPAddress);

            TestSupport.Call(form, "LoadProjectFile", 0, Path.Combine(folder, "notes.txt"));
            Assert.Equal(template, form.GetViewAt(0).CurrentSettings().TemplateFilePath);
        });
    }

    [Fact]
    public void AddedProjectsKeepTheirOwnNodesWhenOneIsLoaded()
    {
        string first = NewTemplate(out string folder);
        string second = NewTemplate(out folder, "127.0.0.2");
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().AddJob();
            ExportController.GetInstance().LoadTemplate(first, 0);
            ExportController.GetInstance().AddJob();
            ExportController.GetInstance().LoadTemplate(second, 1);

            Assert.Equal(new object[] { form.GetViewAt(0), form.GetViewAt(1) }, Tree(form).Nodes.Cast<TreeNode>().Select(node => node.Tag).ToArray());
            Assert.Equal(second, form.GetViewAt(1).CurrentSettings().TemplateFilePath);
        });
    }

    [Fact]
    public void SelectingTheTemplateOrASheetShowsItsSettings()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            TreeNode node = Tree(form).Nodes[0];

            var compose = (ToolStripButton)TestSupport.Field(form, "composeButton");

            Tree(form).SelectedNode = node;
            Assert.IsType<ExcelOutputSettings>(Grid(form).SelectedObject);
            Assert.Equal(folder, ((ExcelOutputSettings)Grid(form).SelectedObject).DestinationPath);
            Assert.False(compose.Enabled);

            Tree(form).SelectedNode = node.Nodes[0];
            Assert.IsType<SheetSettings>(Grid(form).SelectedObject);
            Assert.Equal(1, ((SheetSettings)Grid(form).SelectedObject).VariablesOfSheet.Count);
            Assert.True(compose.Enabled);

            Tree(form).SelectedNode = node;
            Tree(form).SelectedNode = node.Nodes[0];
            var regions = ((SheetSettings)Grid(form).SelectedObject).PropertyRegions;
            Assert.Single(((Delegate)TestSupport.Field(regions, "ItemCollectionValidate")).GetInvocationList());
        });
    }

    [Fact]
    public void EditingTheRackOutsideItsRangeIsTakenBack()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            Tree(form).SelectedNode = Tree(form).Nodes[0];
            var settings = (ExcelOutputSettings)Grid(form).SelectedObject;
            GridItem root = Grid(form).SelectedGridItem;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            GridItem rack = root.GridItems.Cast<GridItem>().SelectMany(category => category.GridItems.Cast<GridItem>()).Single(item => item.Label == "Rack");

            using (var closer = new DialogCloser(form))
            {
                rack.PropertyDescriptor.SetValue(settings, 9);
                TestSupport.Call(form, "OnPropertyValueChanged", Grid(form), new PropertyValueChangedEventArgs(rack, 0));
                Assert.Single(closer.Closed);
            }

            Assert.Equal(0, settings.Rack);
            Assert.Equal(S7ToExcel.Resources.UI.InvalidPropertyValue_Message, TestSupport.Log(form).Last());
        });
    }

    [Fact]
    public void SaveChecksTheSettingsAndWritesThemIntoTheTemplate()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            Tree(form).SelectedNode = Tree(form).Nodes[0];
            ExcelOutputSettings settings = form.GetViewAt(0).CurrentSettings();
            DateTime written = File.GetLastWriteTime(template);

            settings.PlcIPAddress = string.Empty;
            using (var closer = new DialogCloser(form))
            {
                Click(form, "OnSaveProjectClick");
            }
            Assert.Equal("A valid PLC IP address is required!", TestSupport.Log(form).Last());
            Assert.Equal(written, File.GetLastWriteTime(template));

            settings.PlcIPAddress = "127.0.0.1";
            System.Threading.Thread.Sleep(1100);
            Click(form, "OnSaveProjectClick");
            Assert.Equal("Data written successfully.", TestSupport.Log(form).Last());
            Assert.NotEqual(written, File.GetLastWriteTime(template));
            Assert.Equal(new[] { "Settings", "Data" }, new ExportManager(template, true).GetType() == null ? null : SheetNames(template));
        });
    }

    private static string[] SheetNames(string path)
    {
        using (var stream = File.OpenRead(path))
        {
            var workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(stream);
            return Enumerable.Range(0, workbook.NumberOfSheets).Select(i => workbook.GetSheetName(i)).ToArray();
        }
    }

    [Fact]
    public void ReloadReadsTheChangedTemplateAgain()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            Tree(form).SelectedNode = Tree(form).Nodes[0].Nodes[0];
            TestSupport.WriteTemplate(folder, TestSupport.Settings(folder, "127.0.0.2"), new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });

            Click(form, "OnComposeClick");

            Assert.Equal("127.0.0.2", form.GetViewAt(0).CurrentSettings().PlcIPAddress);
            Assert.Equal(S7ToExcel.Resources.UI.PLC_Polling, TestSupport.Log(form).Last());
        });
    }

    [Fact]
    public void RunOnceAndStartAreRefusedBehindTheLicence()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            ExportController.GetInstance().StartJobAt(1);
            Assert.Equal("You need to have an existing hot folder before it can be filled.", TestSupport.Log(form).Last());

            Tree(form).SelectedNode = Tree(form).Nodes[0];
            int before = TestSupport.Log(form).Count(line => line == ResourceStrings.Get(-1266326008));

            Click(form, "OnOptionsClick");
            Click(form, "OnPushPlcClick");

            Assert.Equal(before + 2, TestSupport.Log(form).Count(line => line == ResourceStrings.Get(-1266326008)));
            Assert.Equal(new[] { "template.xls" }, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray());
        });
    }

    [Fact]
    public void NewestOutputTemplateAndLinksAreHandedToTheSystem()
    {
        string template = NewTemplate(out string folder);
        string path = Environment.GetEnvironmentVariable("PATH");
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            Tree(form).SelectedNode = Tree(form).Nodes[0];
            Click(form, "OnPushPlcClick");
            File.WriteAllText(Path.Combine(folder, "values_1.xls"), string.Empty);
            File.SetLastWriteTime(Path.Combine(folder, "values_1.xls"), DateTime.Now.AddHours(1));
            File.SetLastWriteTime(template, DateTime.Now.AddHours(-1));
            Environment.SetEnvironmentVariable("PATH", folder);
            try
            {
                string opened = S7ToExcel.Resources.UI.InformationPage_LinkOpenError;
                Click(form, "OnRefreshClick");
                Assert.Equal(opened + Path.Combine(folder, "values_1.xls"), TestSupport.Log(form).Last());
                Click(form, "OnStateClick");
                Assert.Equal(opened + template, TestSupport.Log(form).Last());
                Click(form, "OnLicenseAgreementClick");
                Assert.Equal(opened + S7ToExcel.Resources.UI.Link_License, TestSupport.Log(form).Last());
                Click(form, "OnBugReportClick");
                Assert.Equal(opened + S7ToExcel.Resources.UI.Link_BugReport, TestSupport.Log(form).Last());
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        });
    }

    [Fact]
    public void LanguageSwitchesAndIsKeptAtCloseWhereAChangedTemplateIsOffered()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            Tree(form).SelectedNode = Tree(form).Nodes[0];

            Click(form, "OnGermanClick");
            Assert.Equal("de", Lorvirix.Globalization.LocalizationManager.Culture.Name);
            form.SetLocked(true);
            using (var closer = new DialogCloser(form))
            {
                TestSupport.Call(form, "OnFormClosed", form, new FormClosedEventArgs(CloseReason.UserClosing));
                Assert.Equal(new[] { "Beginne Verifizierung der Ausgabedatei" }, closer.Closed);
            }

            SettingsOfSoftware saved = SettingsOfSoftware.LoadSettings();
            Assert.Equal("de", saved.Language);
            Assert.Equal(template, saved.LastFile);
            Click(form, "OnEnglishClick");
            Assert.Equal("en", Lorvirix.Globalization.LocalizationManager.Culture.Name);
        });
    }

    [Fact]
    public void InformationAndLicenceDialogsOpenAndTheLogIsCleared()
    {
        TestSupport.WithWindow(form =>
        {
            using (var closer = new DialogCloser(form))
            {
                Click(form, "OnInformationClick");
                Click(form, "OnLicenseClick");
                Assert.Equal(2, closer.Closed.Count);
            }
            Assert.NotEmpty(TestSupport.Log(form));

            Click(form, "OnEmptyClick");

            Assert.Empty(TestSupport.Log(form));
        });
    }

    [Fact]
    public void AutostartTriesToLogAtLaunch()
    {
        string template = NewTemplate(out string folder);
        TestSupport.WithWindow(form =>
        {
            Assert.Contains(ResourceStrings.Get(-1266326008), TestSupport.Log(form));
            Assert.Equal(new[] { "template.xls" }, Directory.GetFiles(folder).Select(Path.GetFileName).ToArray());
        }, template, true);
    }

    [Fact]
    public void UnhandledErrorWritesAReportAndShowsAMessage()
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), ResourceStrings.Get(-1266327230));
        DateTime started = DateTime.Now.AddSeconds(-1);
        int closed = 0;
        Exception error = null;
        var thread = new System.Threading.Thread(() =>
        {
            try
            {
                SettingsOfSoftware.SavePathSettings = TestSupport.NewFolder();
                var application = new MainApplication();
                var form = (MainForm)application.MainView;
                var timer = new Timer { Interval = 100 };
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    using (var closer = new DialogCloser(form))
                    {
                        TestSupport.Call(typeof(Bootstrap), "HandleException", new InvalidOperationException("broken on purpose"));
                        closed = closer.Closed.Count;
                    }
                    form.Close();
                };
                timer.Start();
                application.Run();
            }
            catch (Exception ex)
            {
                error = ex;
            }
        });
        thread.SetApartmentState(System.Threading.ApartmentState.STA);
        thread.Start();
        Assert.True(thread.Join(30000));

        Assert.Null(error);
        Assert.Equal(1, closed);
        string report = Directory.GetFiles(folder).Single(file => File.GetLastWriteTime(file) >= started);
        Assert.Contains("broken on purpose", File.ReadAllText(report));
    }
}
