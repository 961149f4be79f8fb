using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IPS7Lnk.Advanced;
using Lorvirix.S7ToExcel;
using Xunit;
using Xunit.Abstractions;

public class ExploreTests
{
    private readonly ITestOutputHelper output;
    public ExploreTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Log()
    {
        string folder = TestSupport.NewFolder();
        TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBD4 = 1.5", "DB1.DBW10 = 1");
        string template = TestSupport.WriteTemplate(folder,
            new[] { ConfigKeys.ProtocolKey + "127.0.0.1", ConfigKeys.SlotKey + "0", ConfigKeys.RackKey + "2" },
            new[] { ConfigKeys.ExportFolderKey + folder, ConfigKeys.ReplacementToken + "values" },
            new[] { "Value A", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" },
            new[] { "Value B", ConfigKeys.AddressPrefix + ",DB1.DBD4,REAL" },
            new[] { "Bad", ConfigKeys.AddressPrefix + ",DB1.DBW99,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            var controller = ExportController.GetInstance();
            controller.LoadTemplate(template, -1);
            var job = form.GetViewAt(0);
            var manager = job.Workbook();
            var sheet = manager.GetSheets()[0];
            var settings = sheet.GetSettings();
            settings.PlcTriggerAddress = "DB1.DBW10";
            settings.PLCAddressType = PlcTypeCode.Int;
            settings.PlcReferenceValue = "1";
            settings.TriggerMode = PlcSubscription.Mode.Interval;
            settings.Interval = 100;
            manager.WriteHardwareSettings();
            foreach (var c in sheet.GetCells()) output.WriteLine("cell " + c.GetDisplayName() + " cmd=" + c.GetCommandType() + " pos=" + c.GetCurrentRow() + "," + c.GetCurrentColumn());
            output.WriteLine("snap B1=" + manager.BuildExportWorkbook().GetSheet("Data").GetRow(0).GetCell(1));
            output.WriteLine("trigger " + sheet.GetTrigger() + " regions " + manager.GetActiveRegions().Count);
            job.SetConnection(PlcValueFactory.CreateDevice("127.0.0.1", 0, 2, SiemensDeviceType.S7300_400).CreateConnection());
            job.Connection().Open();
            var scanner = new PlcScanner(manager.GetActiveRegions(), manager.GetSettingsCopy(), job, new Thread(() => { }), () => { }, () => { });
            TestSupport.Call(scanner, "UpdateMinItemPollTime", 1000);
            TestSupport.Call(scanner, "GetReadValuesFromPlc");
            var queue = (System.Collections.Concurrent.ConcurrentQueue<ExportRequest>)TestSupport.Field(scanner, "_logEntries");
            ExportRequest request;
            output.WriteLine("dequeued " + queue.TryDequeue(out request));
            manager.SetOutputWorkbook(manager.BuildExportWorkbook());
            manager.GetSheets().ForEach(s => s.ApplyCellStyles(manager.GetOutputWorkbook()));
            foreach (var section in request.GetSections()) section.Item1.ApplyTupleUpdates(section.Item2);
            string path = job.BuildSheetFileName(job.CurrentSettings().DestinationFileName, job.CurrentSettings().OutputFormat, folder, false, null);
            output.WriteLine("path " + path);
            var reporter = new ProgressReporter();
            TestSupport.SetField(manager, "progress", reporter);
            output.WriteLine("export " + manager.ExportWorkbook(path, "Data", true, true, true));
            reporter.Report(true);
            var stateType = typeof(ExportManager).GetNestedType("WorkerState", System.Reflection.BindingFlags.NonPublic);
            var state = Activator.CreateInstance(stateType, true);
            TestSupport.SetField(state, "progress", reporter);
            TestSupport.Call(state, "RunExport");
            for (int r = 0; r < 5; r++) { var c = TestSupport.Cell(path, "Data", r, 1); output.WriteLine(r + ": " + c); }
            foreach (System.Windows.Forms.DataGridViewRow row in ((System.Windows.Forms.DataGridView)TestSupport.Field(form, "debugView")).Rows) output.WriteLine("log " + row.Cells[2].Value);
        });
    }
}
