using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IPS7Lnk.Advanced;
using Lorvirix.S7ToExcel;
using Xunit;
using Xunit.Abstractions;

public class Explore2Tests
{
    private readonly ITestOutputHelper output;
    public Explore2Tests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Append()
    {
        string folder = TestSupport.NewFolder();
        string mem = TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBD4 = 1.5", "DB1.DBW10 = 1");
        string template = TestSupport.WriteTemplate(folder,
            new[] { ConfigKeys.ProtocolKey + "127.0.0.1", ConfigKeys.ColumnKey + "A3:B3,1,0,3" },
            new[] { ConfigKeys.ExportFolderKey + folder, ConfigKeys.ReplacementToken + "values" },
            new[] { ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER", ConfigKeys.AddressPrefix + ",DB1.DBD4,REAL" });
        TestSupport.WithWindow(form =>
        {
            using (var closer = new DialogCloser(form)) {
            CenteredMessageBox.ShowMessage(form, "hello", "cap", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            output.WriteLine("closed " + string.Join("|", closer.Closed));
            }
            var controller = ExportController.GetInstance();
            controller.LoadTemplate(template, -1);
            var job = form.GetViewAt(0);
            var manager = job.Workbook();
            var sheet = manager.GetSheets()[0];
            output.WriteLine("mode " + job.CurrentSettings().WorkingMode + " regions " + sheet.GetRegions().Count);
            foreach (var c in sheet.GetCells()) output.WriteLine("cell " + c.GetDisplayName() + " cmd=" + c.GetCommandType() + " pos=" + c.GetCurrentRow() + "," + c.GetCurrentColumn() + " step " + c.GetRowStep() + " n " + c.GetRepeatCount());
            var settings = sheet.GetSettings();
            settings.PlcTriggerAddress = "DB1.DBW10";
            settings.PLCAddressType = PlcTypeCode.Int;
            settings.PlcReferenceValue = "1";
            settings.TriggerMode = PlcSubscription.Mode.Interval;
            settings.Interval = 100;
            manager.WriteHardwareSettings();
            foreach (var c in sheet.GetCells()) output.WriteLine("cell " + c.GetDisplayName() + " cmd=" + c.GetCommandType() + " pos=" + c.GetCurrentRow() + "," + c.GetCurrentColumn() + " step " + c.GetRowStep() + " n " + c.GetRepeatCount());
            job.SetConnection(PlcValueFactory.CreateDevice("127.0.0.1", 0, 2, SiemensDeviceType.S7300_400).CreateConnection());
            job.Connection().Open();
            var scanner = new PlcScanner(manager.GetActiveRegions(), manager.GetSettingsCopy(), job, new Thread(() => { }), () => { }, () => { });
            manager.SetOutputWorkbook(manager.BuildExportWorkbook());
            manager.GetSheets().ForEach(s => s.ApplyCellStyles(manager.GetOutputWorkbook()));
            for (int i = 0; i < 4; i++) {
              File.WriteAllLines(mem, new[] { "DB1.DBW0 = " + (40 + i), "DB1.DBD4 = 1.5", "DB1.DBW10 = 1" });
              TestSupport.Call(scanner, "UpdateMinItemPollTime", 1000);
              TestSupport.Call(scanner, "GetReadValuesFromPlc");
              var queue = (System.Collections.Concurrent.ConcurrentQueue<ExportRequest>)TestSupport.Field(scanner, "_logEntries");
              ExportRequest request;
              queue.TryDequeue(out request);
              foreach (var section in request.GetSections()) section.Item1.ApplyTupleUpdates(section.Item2);
              output.WriteLine("full " + sheet.isDesignHidden + " pending " + manager.HasNoPendingSheets());
            }
            string path = Path.Combine(folder, "out.xls");
            var reporter = new ProgressReporter();
            TestSupport.SetField(manager, "progress", reporter);
            output.WriteLine("export " + manager.ExportWorkbook(path, "Data", true, true, true));
            reporter.Report(true);
            var stateType = typeof(ExportManager).GetNestedType("WorkerState", System.Reflection.BindingFlags.NonPublic);
            var state = Activator.CreateInstance(stateType, true);
            TestSupport.SetField(state, "progress", reporter);
            TestSupport.Call(state, "RunExport");
            for (int r = 0; r < 8; r++) { output.WriteLine(r + ": " + TestSupport.Cell(path, "Data", r, 0) + " | " + TestSupport.Cell(path, "Data", r, 1)); }
            foreach (System.Windows.Forms.DataGridViewRow row in ((System.Windows.Forms.DataGridView)TestSupport.Field(form, "debugView")).Rows) output.WriteLine("log " + row.Cells[2].Value);
        });
    }
}
