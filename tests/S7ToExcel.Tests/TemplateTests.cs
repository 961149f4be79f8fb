/*
 * The rules of reading a template's directive cells that the jobs rest on.
 */
using Xunit;

public class TemplateTests
{
    [Fact]
    public void DirectivesMatchInAnyCaseAndRackAndSlotKeepTheirPlaceOnTheWayToTheConnection()
    {
        string folder = TestSupport.NewFolder();
        string template = TestSupport.WriteTemplate(folder,
            new[] { new[] { ConfigKeys.ProtocolKey.ToUpper() + "127.0.0.1", ConfigKeys.SlotKey.ToUpper() + "1", ConfigKeys.RackKey.ToUpper() + "3" } },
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
}
