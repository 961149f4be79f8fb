/*
 * The rules of reading a template's directive cells, regions and formulas that the jobs rest on,
 * and the stored settings.
 */
using System.Collections.Generic;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.Formula;
using NPOI.SS.Formula.PTG;
using Xunit;

public class TemplateTests
{
    [Fact]
    public void DirectivesMatchInAnyCaseAndRackAndSlotKeepTheirPlaceOnTheWayToTheConnection()
    {
        string folder = TestSupport.NewFolder();
        string template = TestSupport.WriteTemplate(folder,
            new[] { new[] { ConfigKeys.PlcIpAddressKey.ToUpper() + "127.0.0.1", ConfigKeys.RackKey.ToUpper() + "1", ConfigKeys.SlotKey.ToUpper() + "3" } },
            new[] { "Value", ConfigKeys.AddressPrefix.ToUpper() + ",db1.dbw0,integer" });
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            PlcExcelExporter job = form.GetViewAt(0);
            ExcelOutputSettings settings = job.CurrentSettings();
            Assert.Equal("127.0.0.1", settings.PlcIPAddress);
            Assert.Equal(1, settings.Rack);
            Assert.Equal(3, settings.Slot);
            Assert.Equal("DB1.DBW0", BehindLicence.Data(job).GetFilteredCells()[0].GetPlcValue().Type.Address.ToString());

            settings.Rack = 2;
            settings.Slot = 4;
            job.Workbook().WriteHardwareSettings();
            job.ApplyExportSettings();

            Assert.Equal(2, settings.Rack);
            Assert.Equal(4, settings.Slot);
        });
    }

    [Fact]
    public void RegionsWithoutBoundsOrRangeAndNumericCellsAreReportedAndDescribed()
    {
        string folder = TestSupport.NewFolder();
        string template = TestSupport.WriteTemplate(folder, TestSupport.Settings(folder), new[] { "Value", ConfigKeys.AddressPrefix + ",DB1.DBW0,INTEGER" });
        TestSupport.WithWindow(form =>
        {
            ExportController.GetInstance().LoadTemplate(template, -1);
            SheetSync sheet = BehindLicence.Data(form.GetViewAt(0));

            Assert.False(new MergeRegionEditor(sheet).Validate());
            Assert.Equal(string.Format(Resource.CountOfReadIsNotSet, string.Empty), TestSupport.Log(form).Last());

            var blank = new ScaledRange(string.Empty, 1, 2, 3);
            Assert.Equal(new[] { -1, -1, 1, 2 }, new[] { blank.GetFirstRow(), blank.GetLastColumn(), blank.GetRowOffset(), blank.GetColumnOffset() });

            CellCandidate value = sheet.GetCells().First(cell => cell.GetPlcValue() != null);
            value.GetCell().SetCellValue(5.0);
            Assert.Equal(ResourceStrings.GetString(-1266328147), value.ToString());
        });
    }

    [Fact]
    public void EachFormulaCopyIsShiftedFromTheTemplateFormula()
    {
        var workbook = new HSSFWorkbook();
        workbook.CreateSheet("Data");
        workbook.CreateSheet("Other");
        HSSFEvaluationWorkbook book = HSSFEvaluationWorkbook.Create(workbook);
        Ptg[] tokens = FormulaParser.Parse("Other!A1+SUM(Other!A1:B2)", book, FormulaType.Cell, 0);
        var shifter = new FormulaTokenShifter(NPOI.SS.SpreadsheetVersion.EXCEL97);
        Assert.Equal("Other!B2+SUM(Other!B2:C3)", FormulaRenderer.ToFormulaString(book, shifter.ShiftTokens(tokens, 1, 1)));
        Assert.Equal("Other!B3+SUM(Other!B3:C4)", FormulaRenderer.ToFormulaString(book, shifter.ShiftTokens(tokens, 2, 1)));
    }

    [Fact]
    public void StoredSettingsAreSavedAndReadBack()
    {
        SettingsStore.DataDirectory = TestSupport.NewFolder();
        var store = new SettingsStore();
        Assert.Equal("Rack=0;Slot=2;Port=102", store.GetPrimarySetting());

        store.SetPrimarySetting("Rack=0;Slot=3;Port=102");
        store.SaveRegions(new List<PlcExcelExporter>());
        store.SetPrimarySetting("Rack=1;Slot=1;Port=102");

        Assert.Equal("Rack=0;Slot=3;Port=102", new SettingsStore().GetPrimarySetting());
    }
}
