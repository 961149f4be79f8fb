/*
 * Job 6, logging: from behind the licence check, a trigger's poll reads the PLC values of a sheet,
 * writes them into the cells and the writer puts the workbook into its file; and the rules that
 * this rests on.
 */
using System;
using System.IO;
using System.Linq;
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;
using Xunit;

public class LoggingTests
{
    private static string Template(string folder, params string[][] rows)
    {
        return TestSupport.WriteTemplate(folder, TestSupport.Settings(folder), rows);
    }

    [Fact]
    public void TriggeredPollWritesTheValuesIntoTheOutputFile()
    {
        string folder = TestSupport.NewFolder();
        TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBD4 = 1.5", "DB1.DBW10 = 1");
        string template = Template(folder,
            new[] { "Value A", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" },
            new[] { "Value B", ConfigKeys.AddressPrefix + ",DB1.DBD4,REAL" });
        TestSupport.WithWindow(form =>
        {
            var logging = BehindLicence.Load(form, template);
            PlcExcelExporter job = logging.Job;

            Assert.True(logging.Poll());
            string path = job.BuildSheetFileName(job.CurrentSettings().DestinationFileName, job.CurrentSettings().OutputFormat, folder, false, null);
            logging.Write(path);

            Assert.Equal(folder, Path.GetDirectoryName(path));
            Assert.Equal(42, TestSupport.Cell(path, "Data", 0, 1).NumericCellValue);
            Assert.Equal(1.5, TestSupport.Cell(path, "Data", 1, 1).NumericCellValue);
            Assert.Equal("Value A", TestSupport.Cell(path, "Data", 0, 0).StringCellValue);
        });
    }

    [Fact]
    public void EachTriggerModeFiresOnItsOwnCondition()
    {
        string folder = TestSupport.NewFolder();
        string memory = TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBW10 = 0");
        string template = Template(folder, new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        var expected = new[]
        {
            Tuple.Create(PlcSubscription.Mode.Interval, "0,0,1,1", "1111"),
            Tuple.Create(PlcSubscription.Mode.Edge, "0,1,1,0", "0100"),
            Tuple.Create(PlcSubscription.Mode.OnChange, "0,0,1,1", "1010"),
            Tuple.Create(PlcSubscription.Mode.Condition, "0,1,1,0", "0110"),
        };
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            PlcExcelExporter job = form.GetViewAt(0);
            foreach (var mode in expected)
            {
                BehindLicence.SetTrigger(job, "DB1.DBW10", PlcTypeCode.Int, "1", mode.Item1);
                var logging = new BehindLicence(job);
                string fired = string.Empty;
                foreach (string value in mode.Item2.Split(','))
                {
                    File.WriteAllLines(memory, new[] { "DB1.DBW0 = 42", "DB1.DBW10 = " + value });
                    fired += logging.Poll() ? "1" : "0";
                }
                Assert.Equal(mode.Item1 + " " + mode.Item3, mode.Item1 + " " + fired);
            }
        });
    }

    [Fact]
    public void AppendModeAddsRowsAndStartsAFreshRegionWhenItIsFull()
    {
        string folder = TestSupport.NewFolder();
        string memory = TestSupport.WriteMemory(folder, "DB1.DBW0 = 0", "DB1.DBW10 = 1");
        string template = Template(folder,
            new[] { ConfigKeys.RegionKey + "A2:B2,1,0,3" },
            new[] { ConfigKeys.TimestampKey, ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            var logging = BehindLicence.Load(form, template);
            PlcExcelExporter job = logging.Job;
            Assert.Equal(PlcExcelExporter.WorkingMode.AppendSheet, job.CurrentSettings().WorkingMode);
            SheetSync sheet = BehindLicence.Data(job);
            for (int i = 1; i <= 3; i++)
            {
                File.WriteAllLines(memory, new[] { "DB1.DBW0 = " + i, "DB1.DBW10 = 1" });
                logging.Poll();
            }
            string path = Path.Combine(folder, "appended.xls");
            logging.Write(path);

            for (int i = 1; i <= 3; i++)
            {
                Assert.Equal(i, TestSupport.Cell(path, "Data", i, 1).NumericCellValue);
                Assert.Equal(CellType.Numeric, TestSupport.Cell(path, "Data", i, 0).CellType);
            }
            Assert.True(sheet.isDesignHidden);

            job.BuildSheetFileName("values", job.CurrentSettings().OutputFormat, folder, false, null);
            Assert.False(sheet.isDesignHidden);
            Assert.Equal(1, sheet.GetCells().Single(c => c.GetPlcValue() != null).GetCurrentRow());
        });
    }

    [Fact]
    public void AcknowledgeBitIsWrittenAfterTheRead()
    {
        string folder = TestSupport.NewFolder();
        string memory = TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBW10 = 1", "DB1.DBX20.0 = 0");
        string template = Template(folder, new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            PlcExcelExporter job = form.GetViewAt(0);
            BehindLicence.SetTrigger(job, "DB1.DBW10", PlcTypeCode.Int, "1", PlcSubscription.Mode.Interval, "DB1.DBX20.0", PlcSubscription.AcknowledgeMode.Toggle);
            var logging = new BehindLicence(job);

            Assert.True(logging.Poll());
            Assert.Contains("DB1.DBX20.0 = 1", File.ReadAllLines(memory));
            Assert.True(logging.Poll());
            Assert.Contains("DB1.DBX20.0 = 0", File.ReadAllLines(memory));
        });
    }

    [Fact]
    public void BadAddressIsReportedInItsCellAndTheOtherValuesAreWritten()
    {
        string folder = TestSupport.NewFolder();
        TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBW10 = 1");
        string template = Template(folder,
            new[] { "Missing", ConfigKeys.AddressPrefix + ",DB7.DBD2,REAL" },
            new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            var logging = BehindLicence.Load(form, template);

            Assert.True(logging.Poll());
            string path = Path.Combine(folder, "out.xls");
            logging.Write(path);

            Assert.Equal(ResourceStrings.Get(-1266328075), TestSupport.Cell(path, "Data", 0, 1).StringCellValue);
            Assert.Equal(42, TestSupport.Cell(path, "Data", 1, 1).NumericCellValue);
            Assert.Contains(ResourceStrings.Get(-1266328089), TestSupport.Log(form));
        });
    }

    [Fact]
    public void WritingAFileRemovesTheOldestFilesPastTheMaximum()
    {
        string folder = TestSupport.NewFolder();
        TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBW10 = 1");
        string template = Template(folder, new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        for (int i = 1; i <= 3; i++)
        {
            string old = Path.Combine(folder, "values_" + i + ".xls");
            File.WriteAllText(old, string.Empty);
            File.SetLastWriteTime(old, DateTime.Now.AddHours(i - 10));
        }
        File.WriteAllText(Path.Combine(folder, "values_0.xlsx"), string.Empty);
        TestSupport.WithWindow(form =>
        {
            var logging = BehindLicence.Load(form, template);
            Assert.Equal(2, logging.Job.CurrentSettings().MaxCountOfFiles);
            logging.Poll();
            logging.Write(Path.Combine(folder, "values_4.xls"));
        });

        Assert.Equal(new[] { "template.xls", "values_0.xlsx", "values_2.xls", "values_3.xls", "values_4.xls" }, Directory.GetFiles(folder, "*.xls*").Select(Path.GetFileName).OrderBy(n => n).ToArray());
    }

    [Fact]
    public void StopEndsTheScannerAndTheWriter()
    {
        string folder = TestSupport.NewFolder();
        TestSupport.WriteMemory(folder, "DB1.DBW0 = 42", "DB1.DBW10 = 1");
        string template = Template(folder, new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            PlcExcelExporter job = form.GetViewAt(0);
            BehindLicence.SetTrigger(job, "DB1.DBW10", PlcTypeCode.Int, "1", PlcSubscription.Mode.Interval);
            var manager = job.Workbook();
            var reporter = new Lorvirix.S7ToExcel.ProgressReporter();
            var writeSignal = new System.Threading.SemaphoreSlim(0);
            TestSupport.SetField(manager, "progress", reporter);
            TestSupport.SetField(manager, "writeSignal", writeSignal);
            TestSupport.SetField(manager, "completionSignal", new System.Threading.SemaphoreSlim(0));
            object state = Activator.CreateInstance(typeof(Lorvirix.S7ToExcel.ExportManager).GetNestedType("WorkerState", System.Reflection.BindingFlags.NonPublic), true);
            TestSupport.SetField(state, "progress", reporter);
            var writer = new System.Threading.Thread(() => TestSupport.Call(state, "RunExport"));
            manager.SetExportThread(writer);
            var scanner = new PlcScanner(manager.GetActiveRegions(), manager.GetSettingsCopy(), job, writer, () => TestSupport.Call(manager, "FinishProgress"), () => { });
            manager.SetExportWorker(scanner);
            var scanning = new System.Threading.Thread(() => scanner.Run(writeSignal));
            scanning.Start();
            job.isStarted = true;

            job.StopTracking();

            Assert.True(scanning.Join(5000));
            Assert.False(writer.IsAlive);
        });
    }
}
