/*
 * Holds one connection and sheet configuration together with the placeholder tokens that
 * spreadsheet cells use. Only the PLC IP address, rack, slot and device type setters raise
 * IsDirty, and only on a real change. An optional CellCandidate binding ties the settings to one cell: the
 * cell text carries the controller address, which must begin with AddressPrefix, and value text is
 * pushed into the binding's PLC value.
 */
using System;
using System.Collections.Generic;
using IPS7Lnk.Advanced;

internal sealed class ConfigKeys
{
    private int rack;
    private int slot = 2;
    private SiemensDeviceType deviceType = SiemensDeviceType.S7300_400;
    private string plcIpAddress = Settings.PlcAddress_Default;
    private CellCandidate binding;
    private string destinationPath = string.Empty;
    private bool appendTriggeredSheetNames;
    private bool overrideExistingFile;
    /// <summary>
    /// Tokens are matched against cell text. TimestampKey is a prefix of
    /// AppendTriggeredSheetNamesKey and AutostartKey, so a StartsWith test on it also matches those
    /// two.
    /// </summary>
    public static readonly string AddressPrefix = "{{plc[";
    public static readonly string PlcIpAddressKey = "{{cell[";
    public static readonly string RackKey = "{{argument[";
    public static readonly string SlotKey = "{{argument-class[";
    public static readonly string DeviceTypeKey = "{{argument-comment[";
    public static readonly string TriggerKey = "{{id[";
    public static readonly string IntervalKey = "{{index[";
    public static readonly string TriggerModeKey = "{{name[";
    public static readonly string AcknowledgeKey = "{{var[";
    public static readonly string DestinationPathKey = "{{global:";
    public static readonly string FileNameKey = "{{$";
    public static readonly string OutputFormatKey = "]}}";
    public static readonly string OverrideExistingFileKey = "}}";
    public static readonly string RowKey = "{{date-local[";
    public static readonly string RegionKey = "{{time-local[";
    public static readonly string AppendTriggeredSheetNamesKey = "{{datetime-local[";
    public static readonly string TimestampKey = "{{datetime-local";
    public static readonly string AutostartKey = "{{datetime-local-old[";
    public static readonly string EmptyValue = string.Empty;
    public static readonly string MaxCountOfFilesKey = "[auto fit]";
    /// <summary>
    /// KnownValues wraps this list read-only, so callers can read it but not add to it. The list
    /// holds EmptyValue and MaxCountOfFilesKey but not AddressPrefix.
    /// </summary>
    private static List<string> allValues = new List<string>(new string[] { EmptyValue, PlcIpAddressKey, RackKey, SlotKey, DeviceTypeKey, DestinationPathKey, FileNameKey, OutputFormatKey, OverrideExistingFileKey, TriggerKey, IntervalKey, TriggerModeKey, RowKey, RegionKey, AppendTriggeredSheetNamesKey, TimestampKey, AutostartKey, MaxCountOfFilesKey, AcknowledgeKey });
    public static IList<string> KnownValues = allValues.AsReadOnly();
    private int maxCountOfFiles;
    private string fileName = string.Empty;
    /// <summary>
    /// Starts true, so a new configuration already counts as changed. Only MarkDirty sets it, and
    /// nothing in this class clears it.
    /// </summary>
    public bool IsDirty = true;
    private PlcExcelExporter.WorkingMode workingMode;
    private string outputFormat = Settings.Syntax_Default;
    private bool autostart = false;

    public ConfigKeys()
    {
        this.SetWorkingMode(PlcExcelExporter.WorkingMode.CopySheet);
    }

    public string GetPlcIpAddress()
    {
        return this.plcIpAddress;
    }

    public void SetPlcIpAddress(string value)
    {
        // Comparing first means writing the same value again leaves IsDirty as it is, and the
        // rack, slot and device type setters follow the same pattern.
        if (this.plcIpAddress != value)
        {
            this.plcIpAddress = value;
            this.MarkDirty();
        }
    }

    public int GetRack()
    {
        return this.rack;
    }

    public void SetRack(int value)
    {
        if (this.rack != value)
        {
            this.rack = value;
            this.MarkDirty();
        }
    }

    public int GetSlot()
    {
        return this.slot;
    }

    public void SetSlot(int value)
    {
        if (this.slot != value)
        {
            this.slot = value;
            this.MarkDirty();
        }
    }

    public SiemensDeviceType GetDeviceType()
    {
        return this.deviceType;
    }

    public void SetDeviceType(SiemensDeviceType value)
    {
        if (this.GetDeviceType() != value)
        {
            this.deviceType = value;
            this.MarkDirty();
        }
    }

    public CellCandidate GetBinding()
    {
        return this.binding;
    }

    public void SetBinding(CellCandidate value)
    {
        this.binding = value;
    }

    public string GetDestinationPath()
    {
        return this.destinationPath;
    }

    public void SetDestinationPath(string value)
    {
        this.destinationPath = value;
    }

    public bool GetAppendTriggeredSheetNames()
    {
        return this.appendTriggeredSheetNames;
    }

    public void SetAppendTriggeredSheetNames(bool value)
    {
        this.appendTriggeredSheetNames = value;
    }

    public bool GetOverrideExistingFile()
    {
        return this.overrideExistingFile;
    }

    public void SetOverrideExistingFile(bool value)
    {
        this.overrideExistingFile = value;
    }

    /// <summary>
    /// Routes text into the binding. Text starting with AddressPrefix is treated as an address: if
    /// ReadValue rejects it, SetActive(true) is called on the context settings and the cell text stays
    /// unchanged; otherwise the cell text becomes that bare address. Any other text is assigned to
    /// the bound PLC value. Null text, no binding or no PLC value make the call do nothing.
    /// </summary>
    private void ApplyValue(string value)
    {
        if (value == null)
        {
            return;
        }

        if (value.StartsWith(AddressPrefix))
        {
            if (this.GetBinding() != null)
            {
                if (!this.GetBinding().ReadValue(value))
                {
                    this.GetBinding().GetContext().GetSettings().SetActive(true);
                }
                else
                {
                    this.GetBinding().SetCellText(value);
                }
            }
        }
        else
        {
            if (this.GetBinding() != null && this.GetBinding().GetPlcValue() != null)
            {
                this.GetBinding().GetPlcValue().Value = value;
            }
        }
    }

    /// <summary>
    /// Removes every FileNameKey from the cell text and keeps the result only if it then
    /// starts with AddressPrefix. For example, "{{${{plc[x]}}" gives "{{plc[x]}}", while
    /// "{{cell[x]}}" gives an empty string, as does having no binding.
    /// </summary>
    public string GetAddress()
    {
        if (this.GetBinding() != null)
        {
            string s = this.GetBinding().GetCellText().Replace(FileNameKey, string.Empty);
            if (!s.StartsWith(AddressPrefix))
            {
                s = string.Empty;
            }

            return s;
        }

        return string.Empty;
    }

    /// <summary>
    /// Needs a binding, and ignores text without AddressPrefix. The cell first gets the address
    /// behind FileNameKey, and ApplyValue swaps in the bare address only if ReadValue accepts
    /// it, so a rejected address stays marked with the token.
    /// </summary>
    public void SetAddress(string value)
    {
        if (value.StartsWith(AddressPrefix))
        {
            this.GetBinding().SetCellText(string.Format("{0}{1}", FileNameKey, value));
            this.ApplyValue(value);
        }
    }

    /// <summary>
    /// The binding is set before the value text so that ApplyValue acts on the new binding.
    /// </summary>
    public void AssignBinding(string value, CellCandidate descriptor)
    {
        this.SetBinding(descriptor);
        this.SetFileName(value);
    }

    /// <summary>
    /// Reads the live PLC value when one is bound, turning null into the text "null", and caches
    /// it. A blank value keeps the earlier cached text, which is also what comes back when there is
    /// no binding.
    /// </summary>
    public string GetFileName()
    {
        if (this.GetBinding() != null && this.GetBinding().GetPlcValue() != null)
        {
            string s = this.GetBinding().GetPlcValue().Value == null ? "null" : this.GetBinding().GetPlcValue().Value.ToString();
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.fileName = s;
            }
        }

        return this.fileName;
    }

    /// <summary>
    /// The text is cached even when ApplyValue cannot use it, so GetFileName returns it until a
    /// bound PLC value replaces it.
    /// </summary>
    public void SetFileName(string value)
    {
        this.fileName = value;
        this.ApplyValue(value);
    }

    /// <summary>
    /// The PLC connection as it is shown in messages.
    /// </summary>
    public string GetDisplayName()
    {
        return string.Format("{0} ({1}, rack {2}, slot {3})", this.plcIpAddress, this.deviceType, this.rack, this.slot);
    }

    private void MarkDirty()
    {
        this.IsDirty = true;
    }

    internal PlcExcelExporter.WorkingMode GetWorkingMode()
    {
        return this.workingMode;
    }

    internal void SetWorkingMode(PlcExcelExporter.WorkingMode value)
    {
        this.workingMode = value;
    }

    public string GetOutputFormat()
    {
        return this.outputFormat;
    }

    public void SetOutputFormat(string value)
    {
        this.outputFormat = value;
    }

    public bool GetAutostart()
    {
        return this.autostart;
    }

    public void SetAutostart(bool value)
    {
        this.autostart = value;
    }

    public int GetMaxCountOfFiles()
    {
        return this.maxCountOfFiles;
    }

    public void SetMaxCountOfFiles(int value)
    {
        this.maxCountOfFiles = value;
    }
}
