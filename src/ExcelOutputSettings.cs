/*
 * Holds the export settings that a property grid edits: file output options, PLC connection values
 * and the trigger autostart flag. When built with an exporter, the file name and file-name address
 * are read from and written to the exporter's workbook settings, with the local fields kept as
 * cached copies; without one, the fields are the only store. Each property has a ShouldSerialize
 * method returning false and a Reset method assigning a default, found by the designer through
 * naming convention. Changing OutputFormat raises a refresh flag that callers read with
 * IsRefreshPending and clear with SetRefreshPending.
 */
using IPS7Lnk.Advanced;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms.Design;

internal sealed class ExcelOutputSettings
{
	private string templateFilePath;

	private string destinationPath;

	/// <summary>
	/// Cached copies of values that may live in the workbook settings; volatile so a read on
	/// another thread sees the latest write.
	/// </summary>
	private volatile string destinationFileName;

	private volatile string outputFormat;

	private volatile string plcAddressOfFileName;

	private string plcIPAddress;

	private SiemensDeviceType plcDeviceType;

	private int rack;

	private bool overrideExistingFile;

	private bool appendTriggeredSheetNames;

	private PlcExcelExporter.WorkingMode workingMode;

	private bool autostart;

	private readonly PlcExcelExporter exporter;

	/// <summary>
	/// Only the parameterless constructor sets this to -1, meaning disabled; the exporter
	/// constructor leaves it at 0.
	/// </summary>
	private int maxCountOfFiles;

	private int slot = 2;

	private int writeInterval = 10000;

	/// <summary>
	/// Starts true so the first check after construction reports a pending refresh.
	/// </summary>
	private bool refreshPending = true;

	[LocalizedCategory("File settings"), Editor(typeof(FileNameEditor), typeof(UITypeEditor)), LocalizedDescription("Select or insert excel template file"), LocalizedDisplayName("Template file")]
	public string TemplateFilePath
	{
		get
		{
			return this.templateFilePath;
		}
		set
		{
			this.templateFilePath = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("Select or insert the destination save path. See also keyword $PLC_SAVEPATH"), Editor(typeof(FolderNameEditor), typeof(UITypeEditor)), LocalizedDisplayName("Destination folder")]
	public string DestinationPath
	{
		get
		{
			return this.destinationPath;
		}
		set
		{
			this.destinationPath = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("If you want to set the file name dynamically you can insert a plc-address in the filename field. See also keyword $PLC_FILENAME"), LocalizedDisplayName("PLC-address file name"), ReadOnly(true)]
	public string PlcAddressOfFileName
	{
		get
		{
			// Each read pulls the current address from the workbook, so the cache follows changes
			// made elsewhere.
			if (this.exporter != null)
			{
				this.plcAddressOfFileName = this.exporter.Workbook().GetSettings().GetAddress();
			}
			return this.plcAddressOfFileName;
		}
		set
		{
			try
			{
				if (this.exporter != null)
				{
					this.exporter.Workbook().GetSettings().SetAddress(value);
					// Reads the address back instead of keeping value, so the cache holds what the
					// workbook actually stored.
					this.plcAddressOfFileName = this.exporter.Workbook().GetSettings().GetAddress();
				}
				else
				{
					this.plcAddressOfFileName = value;
				}
			}
			catch (Exception ex)
			{
				// A rejected address is reported to the user and the cached field keeps its
				// previous value.
				CenteredMessageBox.ShowMessage("Error setting PLC-File-Name:\r\n" + ex.Message, "Error");
			}
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("The filename which will be used for saving the excel file. If you select a plc-value the value will be shown here. If empty only the date format will be used. See also keyword $PLC_FILENAME"), LocalizedDisplayName("Destination filename")]
	public string DestinationFileName
	{
		get
		{
			if (this.exporter != null)
			{
				this.destinationFileName = this.exporter.Workbook().GetSettings().GetFileName();
			}
			return this.destinationFileName;
		}
		set
		{
			if (this.exporter != null)
			{
				// The flag stays raised while the file name and address are rewritten, so the view
				// does not react to the intermediate state.
				MainForm.IsUpdatingView = true;
				this.exporter.Workbook().GetSettings().SetFileName(value);
				this.destinationFileName = this.exporter.Workbook().GetSettings().GetFileName();
				// Assigning the property to itself first runs the getter, which reads the
				// workbook's current address, then the setter, which writes it back and re-reads
				// it; this resyncs the address after the file name changed.
				this.PlcAddressOfFileName = this.PlcAddressOfFileName;
				MainForm.IsUpdatingView = false;
			}
			else
			{
				this.destinationFileName = value;
			}
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("The date time format wich will be added to the filename. If empty the default format will be used. Possible formats: yy: year from 00-99 yyyy: the complete year M: month 1-12 MM: month 01-12 MMMM: the name of the month dd: day from 1-31 dddd: name from the day H: hour 0-23 HH: hour from 00-23 h: hour 1-12 hh: hour 01-12 m: minute 0-59 mm: minute 00-59 s: second 0-59 ss: seconds 00-59 ff:\tmilliseconds 3 digits ffff: Ten thousandth of a second 4 digits See also keyword $PLC_FILENAME_POSTFIX"), LocalizedDisplayName("Filename postfix DateTime Format")]
	public string OutputFormat
	{
		get
		{
			return this.outputFormat;
		}
		set
		{
			// Only a real change raises the refresh flag; assigning the same format again leaves
			// the flag as it was.
			if (this.outputFormat != value)
			{
				this.outputFormat = value;
				this.SetRefreshPending(true);
			}
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("If true overrides the file if exists. See also keyword $PLC_OVERRIDEFILE"), LocalizedDisplayName("Override if exists")]
	public bool OverrideExistingFile
	{
		get
		{
			return this.overrideExistingFile;
		}
		set
		{
			this.overrideExistingFile = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("True: name of triggered sheet will be appended to the file name. See also keyname $APPEND_TRIGGERED_SHEETNAMES"), LocalizedDisplayName("Append name of sheet to filename")]
	public bool AppendTriggerdSheetNames
	{
		get
		{
			return this.appendTriggeredSheetNames;
		}
		set
		{
			this.appendTriggeredSheetNames = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("Actual working mode: CopySheet replace only the plc-values, Append use defined regions and append the file"), LocalizedDisplayName("Working mode"), Browsable(false)]
	public PlcExcelExporter.WorkingMode WorkingMode
	{
		get
		{
			return this.workingMode;
		}
		set
		{
			this.workingMode = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDisplayName("Write interval"), LocalizedDescription("Write interval for appending mode")]
	public int WriteInterval
	{
		get
		{
			return this.writeInterval;
		}
		set
		{
			this.writeInterval = value;
		}
	}

	[LocalizedCategory("File settings"), LocalizedDescription("-1: Disabled >0: Max count of logfiles in directory"), LocalizedDisplayName("Max. count of logfiles")]
	public int MaxCountOfFiles
	{
		get
		{
			return this.maxCountOfFiles;
		}
		set
		{
			this.maxCountOfFiles = value;
		}
	}

	[LocalizedCategory("PLC settings"), LocalizedDescription("IP-Address from the PLC. See also keyname $PLC_IPADDR"), LocalizedDisplayName("IP-Address")]
	public string PlcIPAddress
	{
		get
		{
			return this.plcIPAddress;
		}
		set
		{
			this.plcIPAddress = value;
		}
	}

	[LocalizedCategory("PLC settings"), LocalizedDescription("Device type from your PLC"), LocalizedDisplayName("Type"), TypeConverter(typeof(SiemensDeviceType))]
	public SiemensDeviceType PLCDeviceType
	{
		get
		{
			return this.plcDeviceType;
		}
		set
		{
			this.plcDeviceType = value;
		}
	}

	[LocalizedCategory("PLC settings"), LocalizedDescription("Rack number from PLC"), LocalizedDisplayName("Rack")]
	public int Rack
	{
		get
		{
			return this.rack;
		}
		set
		{
			this.rack = value;
		}
	}

	[LocalizedCategory("PLC settings"), LocalizedDescription("Slot number of the PLC-CPU"), LocalizedDisplayName("Slot")]
	public int Slot
	{
		get
		{
			return this.slot;
		}
		set
		{
			this.slot = value;
		}
	}

	[LocalizedCategory("Trigger"), LocalizedDescription("True: All trigger start automatically at startup"), LocalizedDisplayName("Autorun")]
	public bool Autostart
	{
		get
		{
			return this.autostart;
		}
		set
		{
			this.autostart = value;
		}
	}

	public bool IsRefreshPending()
	{
		return this.refreshPending;
	}

	public void SetRefreshPending(bool e)
	{
		this.refreshPending = e;
	}

	public ExcelOutputSettings()
	{
		this.AppendTriggerdSheetNames = false;
		// The exporter field is null here, so the file name and address setters take their plain
		// field branches.
		this.DestinationFileName = string.Empty;
		this.DestinationPath = string.Empty;
		this.OutputFormat = "dd-MM-yy_HH-mm-ss";
		this.OverrideExistingFile = false;
		this.PlcAddressOfFileName = string.Empty;
		this.PLCDeviceType = SiemensDeviceType.S7300_400;
		this.PlcIPAddress = string.Empty;
		this.Rack = 0;
		this.Slot = 2;
		this.TemplateFilePath = "%DEFAULT_TEMPLATE%";
		this.WorkingMode = PlcExcelExporter.WorkingMode.CopySheet;
		this.WriteInterval = 10000;
		// Set on the field directly; the property setter would store the same value.
		this.maxCountOfFiles = -1;
	}

	/// <summary>
	/// Only the field initializers apply here: slot 2, write interval 10000 and refresh pending
	/// true, while strings stay null and numbers and flags stay zero or false.
	/// </summary>
	public ExcelOutputSettings(PlcExcelExporter e)
	{
		this.exporter = e;
	}

	/// <summary>
	/// Returning false tells the property grid the value is never treated as changed from its
	/// default, so it is not shown in bold and the designer does not persist it.
	/// </summary>
	private bool ShouldSerializeAutostart()
	{
		return false;
	}

	private bool ShouldSerializeTemplateFilePath()
	{
		return false;
	}

	private bool ShouldSerializeDestinationPath()
	{
		return false;
	}

	private bool ShouldSerializePlcAddressOfFileName()
	{
		return false;
	}

	private bool ShouldSerializeDestinationFileName()
	{
		return false;
	}

	private bool ShouldSerializeOutputFormat()
	{
		return false;
	}

	private bool ShouldSerializeOverrideExistingFile()
	{
		return false;
	}

	private bool ShouldSerializeAppendTriggerdSheetNames()
	{
		return false;
	}

	private bool ShouldSerializeWorkingMode()
	{
		return false;
	}

	private bool ShouldSerializePlcIPAddress()
	{
		return false;
	}

	private bool ShouldSerializePLCDeviceType()
	{
		return false;
	}

	private bool ShouldSerializeRack()
	{
		return false;
	}

	private bool ShouldSerializeSlot()
	{
		return false;
	}

	private bool ShouldSerializeWriteInterval()
	{
		return false;
	}

	private bool ShouldSerializeMaxCountOfFiles()
	{
		return false;
	}

	public void ResetAutostart()
	{
		this.Autostart = false;
	}

	/// <summary>
	/// Clears to empty instead of the constructor's "%DEFAULT_TEMPLATE%", so after a reset ToString
	/// reports that no excel file is selected.
	/// </summary>
	public void ResetTemplateFilePath()
	{
		this.TemplateFilePath = string.Empty;
	}

	public void ResetDestinationPath()
	{
		this.DestinationPath = string.Empty;
	}

	/// <summary>
	/// Goes through the setter, so with an exporter attached the address is cleared in the workbook
	/// as well.
	/// </summary>
	public void ResetPlcAddressOfFileName()
	{
		this.PlcAddressOfFileName = string.Empty;
	}

	public void ResetDestinationFileName()
	{
		this.DestinationFileName = string.Empty;
	}

	public void ResetOutputFormat()
	{
		this.OutputFormat = "dd-MM-yy_HH-mm-ss";
	}

	public void ResetOverrideExistingFile()
	{
		this.OverrideExistingFile = false;
	}

	public void ResetAppendTriggerdSheetNames()
	{
		this.AppendTriggerdSheetNames = false;
	}

	public void ResetWorkingMode()
	{
		this.WorkingMode = PlcExcelExporter.WorkingMode.CopySheet;
	}

	public void ResetPlcIPAddress()
	{
		this.PlcIPAddress = string.Empty;
	}

	public void ResetPLCDeviceType()
	{
		this.PLCDeviceType = SiemensDeviceType.S7300_400;
	}

	public void ResetRack()
	{
		this.Rack = 0;
	}

	public void ResetSlot()
	{
		this.Slot = 2;
	}

	public void ResetWriteInterval()
	{
		this.WriteInterval = 10000;
	}

	public void ResetMaxCountOfFiles()
	{
		this.MaxCountOfFiles = -1;
	}

	/// <summary>
	/// Needs an exporter; the parameterless constructor leaves it null and the loop would then
	/// throw. Returns true at the first active sheet and false for an empty sheet list.
	/// </summary>
	public bool HasActiveSheet()
	{
		bool result = false;
		foreach (SheetSync current in this.exporter.Workbook().GetSheets())
		{
			if (current.GetSettings().GetActive())
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The property grid shows this text as the collapsed summary of the settings object.
	/// </summary>
	public override string ToString()
	{
		string result = "No excel file selected";
		if (!string.IsNullOrWhiteSpace(this.TemplateFilePath))
		{
			try
			{
				// Keeps only the name part, so a template at C:\t\a.xlsx shows as "a.xlsx"; the
				// unchanged default shows as "%DEFAULT_TEMPLATE%".
				result = new FileInfo(this.TemplateFilePath).Name;
			}
			catch
			{
			}
		}
		return result;
	}
}
