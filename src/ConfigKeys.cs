/*
 * Holds one connection and sheet configuration together with the placeholder tokens that
 * spreadsheet cells use. Only the sheet name, slot, rack and device type setters raise IsDirty,
 * and only on a real change. An optional CellCandidate binding ties the settings to one cell: the
 * cell text carries the controller address, which must begin with AddressPrefix, and value text is
 * pushed into the binding's PLC value.
 */
using System;
using System.Collections.Generic;
using IPS7Lnk.Advanced;

internal sealed class ConfigKeys
{
    private int slot;
    private int rack = 2;
    private SiemensDeviceType deviceType = SiemensDeviceType.S7300_400;
    private string sheetName = Settings.PlcAddress_Default;
    private CellCandidate binding;
    private string sourceText = string.Empty;
    private bool isConnected;
    private bool autoStart;
    /// <summary>
    /// Tokens are matched against cell text, and the string values, not the field names, tell which
    /// token is which. TimeoutKey is a prefix of ValueKey and EnabledKey, so a StartsWith test on
    /// it also matches those two.
    /// </summary>
    public static readonly string AddressPrefix = "{{plc[";
    public static readonly string ProtocolKey = "{{cell[";
    public static readonly string SlotKey = "{{argument[";
    public static readonly string RackKey = "{{argument-class[";
    public static readonly string DeviceTypeKey = "{{argument-comment[";
    public static readonly string ConnectionKey = "{{id[";
    public static readonly string SourceKey = "{{index[";
    public static readonly string AutoStartKey = "{{name[";
    public static readonly string WorkingModeKey = "{{var[";
    public static readonly string ExportFolderKey = "{{global:";
    public static readonly string ReplacementToken = "{{$";
    public static readonly string SheetKey = "]}}";
    public static readonly string CellKey = "}}";
    public static readonly string RowKey = "{{date-local[";
    public static readonly string ColumnKey = "{{time-local[";
    public static readonly string ValueKey = "{{datetime-local[";
    public static readonly string TimeoutKey = "{{datetime-local";
    public static readonly string EnabledKey = "{{datetime-local-old[";
    public static readonly string EmptyValue = string.Empty;
    public static readonly string DefaultValue = "[auto fit]";
    /// <summary>
    /// KnownValues wraps this list read-only, so callers can read it but not add to it. The list
    /// holds EmptyValue and DefaultValue but not AddressPrefix.
    /// </summary>
    private static List<string> allValues = new List<string>(new string[] { EmptyValue, ProtocolKey, SlotKey, RackKey, DeviceTypeKey, ExportFolderKey, ReplacementToken, SheetKey, CellKey, ConnectionKey, SourceKey, AutoStartKey, RowKey, ColumnKey, ValueKey, TimeoutKey, EnabledKey, DefaultValue, WorkingModeKey });
    public static IList<string> KnownValues = allValues.AsReadOnly();
    private int timeout;
    private string valueText = string.Empty;
    /// <summary>
    /// Starts true, so a new configuration already counts as changed. Only MarkDirty sets it, and
    /// nothing in this class clears it.
    /// </summary>
    public bool IsDirty = true;
    private PlcExcelExporter.WorkingMode workingMode;
    private string exportFolder = Settings.Syntax_Default;
    private bool enabled = false;

    public ConfigKeys()
    {
        this.SetWorkingMode(PlcExcelExporter.WorkingMode.CopySheet);
    }

    public string GetSheetName()
    {
        return this.sheetName;
    }

    public void SetSheetName(string value)
    {
        // Comparing first means writing the same value again leaves IsDirty as it is, and the
        // slot, rack and device type setters follow the same pattern.
        if (this.sheetName != value)
        {
            this.sheetName = value;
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

    public string GetSourceText()
    {
        return this.sourceText;
    }

    public void SetSourceText(string value)
    {
        this.sourceText = value;
    }

    public bool GetIsConnected()
    {
        return this.isConnected;
    }

    public void SetIsConnected(bool value)
    {
        this.isConnected = value;
    }

    public bool GetAutoStart()
    {
        return this.autoStart;
    }

    public void SetAutoStart(bool value)
    {
        this.autoStart = value;
    }

    /// <summary>
    /// Routes text into the binding. Text starting with AddressPrefix is treated as an address: if
    /// ReadValue rejects it, aro(true) is called on the context settings and the cell text stays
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
    /// Removes every ReplacementToken from the cell text and keeps the result only if it then
    /// starts with AddressPrefix. For example, "{{${{plc[x]}}" gives "{{plc[x]}}", while
    /// "{{cell[x]}}" gives an empty string, as does having no binding.
    /// </summary>
    public string GetAddress()
    {
        if (this.GetBinding() != null)
        {
            string s = this.GetBinding().GetCellText().Replace(ReplacementToken, string.Empty);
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
    /// behind ReplacementToken, and ApplyValue swaps in the bare address only if ReadValue accepts
    /// it, so a rejected address stays marked with the token.
    /// </summary>
    public void SetAddress(string value)
    {
        if (value.StartsWith(AddressPrefix))
        {
            this.GetBinding().SetCellText(string.Format("{0}{1}", ReplacementToken, value));
            this.ApplyValue(value);
        }
    }

    /// <summary>
    /// The binding is set before the value text so that ApplyValue acts on the new binding.
    /// </summary>
    public void AssignBinding(string value, CellCandidate descriptor)
    {
        this.SetBinding(descriptor);
        this.SetValueText(value);
    }

    /// <summary>
    /// Reads the live PLC value when one is bound, turning null into the text "null", and caches
    /// it. A blank value keeps the earlier cached text, which is also what comes back when there is
    /// no binding.
    /// </summary>
    public string GetValueText()
    {
        if (this.GetBinding() != null && this.GetBinding().GetPlcValue() != null)
        {
            string s = this.GetBinding().GetPlcValue().Value == null ? "null" : this.GetBinding().GetPlcValue().Value.ToString();
            if (!string.IsNullOrWhiteSpace(s))
            {
                this.valueText = s;
            }
        }

        return this.valueText;
    }

    /// <summary>
    /// The text is cached even when ApplyValue cannot use it, so GetValueText returns it until a
    /// bound PLC value replaces it.
    /// </summary>
    public void SetValueText(string value)
    {
        this.valueText = value;
        this.ApplyValue(value);
    }

    /// <summary>
    /// The PLC connection as it is shown in messages.
    /// </summary>
    public string GetDisplayName()
    {
        return string.Format("{0} ({1}, rack {2}, slot {3})", this.sheetName, this.deviceType, this.slot, this.rack);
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

    public string GetExportFolder()
    {
        return this.exportFolder;
    }

    public void SetExportFolder(string value)
    {
        this.exportFolder = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }

    public int GetTimeout()
    {
        return this.timeout;
    }

    public void SetTimeout(int value)
    {
        this.timeout = value;
    }
}
