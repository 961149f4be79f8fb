/*
 * Helpers of the tests: a template made with NPOI, a simulated PLC memory file, and the main window
 * run on its own STA thread as the program runs it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

// Mono's Windows Forms has one X11 driver for the process: windows are made on one thread at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal static class TestSupport
{
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "s7tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Writes a template: the settings cells on a sheet of their own and the cells of the sheet
    /// Data, each row of cells given as text; a null text leaves the cell out.
    /// </summary>
    public static string WriteTemplate(string folder, string[][] settings, params string[][] rows)
    {
        var workbook = new HSSFWorkbook();
        foreach (var sheet in new[] { Tuple.Create("Settings", settings), Tuple.Create("Data", rows) })
        {
            ISheet target = workbook.CreateSheet(sheet.Item1);
            for (int r = 0; r < sheet.Item2.Length; r++)
            {
                IRow row = target.CreateRow(r);
                for (int c = 0; c < sheet.Item2[r].Length; c++)
                {
                    if (sheet.Item2[r][c] != null)
                    {
                        row.CreateCell(c).SetCellValue(sheet.Item2[r][c]);
                    }
                }
            }
        }
        string path = Path.Combine(folder, "template.xls");
        using (var stream = File.Create(path))
        {
            workbook.Write(stream);
        }
        return path;
    }

    /// <summary>The settings of a template that logs into the folder, at most two files kept.</summary>
    public static string[][] Settings(string folder, string ip = "127.0.0.1")
    {
        return new[]
        {
            new[] { ConfigKeys.PlcIpAddressKey + ip, ConfigKeys.RackKey + "0", ConfigKeys.SlotKey + "2" },
            new[] { ConfigKeys.DestinationPathKey + folder, ConfigKeys.FileNameKey + "values", ConfigKeys.MaxCountOfFilesKey + "2" },
        };
    }

    /// <summary>Points the simulated PLC at a memory file with the given lines.</summary>
    public static string WriteMemory(string folder, params string[] lines)
    {
        string path = Path.Combine(folder, "plc-memory.txt");
        File.WriteAllLines(path, lines);
        Environment.SetEnvironmentVariable("S7_PLC_MEMORY_FILE", path);
        return path;
    }

    public static object Field(object target, string name)
    {
        Type type = target as Type ?? target.GetType();
        return type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target is Type ? null : target);
    }

    public static void SetField(object target, string name, object value)
    {
        Type type = target as Type ?? target.GetType();
        type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target is Type ? null : target, value);
    }

    public static object Call(object target, string name, params object[] arguments)
    {
        Type type = target as Type ?? target.GetType();
        MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Where(m => m.Name == name && m.GetParameters().Length == arguments.Length)
            .OrderByDescending(m => m.DeclaringType == type)
            .First();
        return method.Invoke(target is Type ? null : target, arguments);
    }

    /// <summary>
    /// Runs the action with a new main window on an STA thread, as the program's message loop
    /// thread would, after the start-up's licence check. The program's Settings.xml lies in a
    /// folder of the test, with the given last template and autostart.
    /// </summary>
    public static void WithWindow(Action<MainForm> action, string lastFile = "", bool autostart = false)
    {
        Exception error = null;
        var thread = new Thread(() =>
        {
            SetField(typeof(ExportController), "instance", null);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainApplication).TypeHandle);
            SetField(typeof(ExportController), "jobs", null);
            PlcExcelExporter.InstanceCount = 0;
            Lorvirix.S7ToExcel.SettingsOfSoftware.SavePathSettings = NewFolder();
            new Lorvirix.S7ToExcel.SettingsOfSoftware { LastFile = lastFile, Autostart = autostart }.SaveSettings();
            var form = new MainForm();
            try
            {
                form.Show();
                System.Windows.Forms.Application.DoEvents();
                action(form);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            finally
            {
                form.Dispose();
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (error != null)
        {
            throw new Exception(error.Message, error);
        }
    }

    /// <summary>The lines of the window's log grid.</summary>
    public static System.Collections.Generic.List<string> Log(MainForm form)
    {
        var grid = (System.Windows.Forms.DataGridView)Field(form, "debugView");
        var lines = new System.Collections.Generic.List<string>();
        foreach (System.Windows.Forms.DataGridViewRow row in grid.Rows)
        {
            lines.Add(Convert.ToString(row.Cells[2].Value));
        }
        return lines;
    }

    public static ICell Cell(string path, string sheetName, int row, int column)
    {
        using (var stream = File.OpenRead(path))
        {
            var workbook = new HSSFWorkbook(stream);
            IRow r = workbook.GetSheet(sheetName).GetRow(row);
            return r == null ? null : r.GetCell(column);
        }
    }
}

/// <summary>
/// Closes every dialog that opens over the main window while it is active, as a user clicking it
/// away, and keeps the titles and texts it closed.
/// </summary>
internal sealed class DialogCloser : IDisposable
{
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    public readonly System.Collections.Generic.List<string> Closed = new System.Collections.Generic.List<string>();

    public DialogCloser(System.Windows.Forms.Form main)
    {
        timer.Tick += (sender, e) =>
        {
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form != main && form.Visible)
                {
                    Closed.Add(form.Text);
                    form.DialogResult = System.Windows.Forms.DialogResult.No;
                    form.Close();
                    return;
                }
            }
        };
        timer.Start();
    }

    public void Dispose()
    {
        timer.Dispose();
    }
}

/// <summary>
/// Drives the logging of a loaded template from behind the licence check: what StartExport and
/// ExportOnce do once the check is passed, through the program's own scanner, triggers, sheets and
/// writer. The licence stand-in never passes the check, so the tests begin here.
/// </summary>
internal sealed class BehindLicence
{
    private readonly PlcExcelExporter job;
    private readonly Lorvirix.S7ToExcel.ExportManager manager;
    public readonly PlcScanner Scanner;

    /// <summary>
    /// Opens the template in the window and gives its sheet Data the interval trigger on DB1.DBW10.
    /// </summary>
    public static BehindLicence Load(MainForm form, string template)
    {
        ExportController.GetInstance().LoadTemplate(template, -1);
        PlcExcelExporter job = form.GetViewAt(0);
        SetTrigger(job, "DB1.DBW10", IPS7Lnk.Advanced.PlcTypeCode.Int, "1", PlcSubscription.Mode.Interval);
        return new BehindLicence(job);
    }

    public PlcExcelExporter Job
    {
        get { return job; }
    }

    public BehindLicence(PlcExcelExporter job)
    {
        this.job = job;
        manager = job.Workbook();
        job.SetConnection(PlcValueFactory.CreateDevice(job.CurrentSettings().PlcIPAddress, job.CurrentSettings().Rack, job.CurrentSettings().Slot, job.CurrentSettings().PLCDeviceType).CreateConnection());
        job.Connection().Open();
        Scanner = new PlcScanner(manager.GetActiveRegions(), manager.GetSettingsCopy(), job, new Thread(() => { }), () => { }, () => { });
        manager.SetOutputWorkbook(manager.BuildExportWorkbook());
        manager.GetSheets().ForEach(sheet => sheet.ApplyCellStyles(manager.GetOutputWorkbook()));
    }

    /// <summary>Sets a sheet's trigger in its settings, as the property grid does, and applies it.</summary>
    public static void SetTrigger(PlcExcelExporter job, string address, IPS7Lnk.Advanced.PlcTypeCode type, string reference, PlcSubscription.Mode mode, string acknowledge = "", PlcSubscription.AcknowledgeMode acknowledgeMode = PlcSubscription.AcknowledgeMode.Inactive)
    {
        SheetSettings settings = Data(job).GetSettings();
        settings.PlcTriggerAddress = address;
        settings.PLCAddressType = type;
        settings.PlcReferenceValue = reference;
        settings.TriggerMode = mode;
        settings.Interval = 100;
        settings.PlcAcknowledgeAddress = acknowledge;
        settings.PlcAcknowledgeValue = acknowledgeMode;
        job.Workbook().WriteHardwareSettings();
    }

    public static SheetSync Data(PlcExcelExporter job)
    {
        return job.Workbook().GetSheets().Single(sheet => sheet.SheetName() == "Data");
    }

    /// <summary>One poll: the interval passes, the scanner reads; a fired trigger's values go into the cells.</summary>
    public bool Poll()
    {
        TestSupport.Call(Scanner, "UpdateMinItemPollTime", 1000);
        TestSupport.Call(Scanner, "GetReadValuesFromPlc");
        var queue = (System.Collections.Concurrent.ConcurrentQueue<ExportRequest>)TestSupport.Field(Scanner, "_logEntries");
        ExportRequest request;
        if (!queue.TryDequeue(out request))
        {
            return false;
        }
        foreach (var section in request.GetSections())
        {
            section.Item1.ApplyTupleUpdates(section.Item2);
        }
        return true;
    }

    /// <summary>Writes the output workbook to the file through the export thread's writer.</summary>
    public void Write(string path)
    {
        var reporter = new Lorvirix.S7ToExcel.ProgressReporter();
        TestSupport.SetField(manager, "progress", reporter);
        manager.ExportWorkbook(path, "Data", job.CurrentSettings().OverrideExistingFile, true, true);
        reporter.Report(true);
        object state = Activator.CreateInstance(typeof(Lorvirix.S7ToExcel.ExportManager).GetNestedType("WorkerState", BindingFlags.NonPublic), true);
        TestSupport.SetField(state, "progress", reporter);
        TestSupport.Call(state, "RunExport");
    }
}
