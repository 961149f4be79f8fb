/*
 * Turns one template cell into a binding. The constructor records the cell's position and text.
 * Configure then matches the lower-cased text against the directive keys in order and does one of
 * four things: stores a setting in the workbook config, installs or alters the sheet's trigger,
 * defines a repeat region, or parses an address into a controller value through ReadValue. Each
 * directive cell is also registered with the sheet through FindOrCreateVariable. At run time
 * WriteValueToCell writes the read value, a timestamp, the template's own content or a shifted
 * formula into the cell the sheet supplies, moves currentRow and currentColumn by the steps, and
 * lets IncrementIndex flag the sheet once the range or sheet limits are passed. Errors from every
 * instance go into the shared static errorMessages list and are shown through ExportController.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Lorvirix;
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using Lorvirix.S7ToExcel;
using NPOI.SS.Util;
using NPOI.SS.Formula;
using NPOI.SS.Formula.PTG;

/// <summary>
/// Both constructors pass typeof(CellCandidate) to the editor base, and designers use
/// PlcValueTypeConverter for instances of this class.
/// </summary>
[TypeConverter(typeof(PlcValueTypeConverter))]
internal sealed class CellCandidate : NoEditStyleCollectionEditor
{
    /// <summary>
    /// Builds an instance with no cell, context or value; all positions stay at -1 and Configure is
    /// not run.
    /// </summary>
    public CellCandidate() : base(typeof(CellCandidate))
    {

    }

    /// <summary>
    /// Cell and context are stored before Configure runs because the directive branches read both;
    /// with a null cell the positions stay at -1 and Configure returns false at once.
    /// </summary>
    public CellCandidate(SheetSync context, ICell cell)
        : base(typeof(CellCandidate))
    {
        SetCell(cell);
        SetContext(context);
        if (cell != null)
        {
            columnLabel = CellCandidate.ToColumnLetters(cell.ColumnIndex);
            // SetStartRow and SetStartColumn also reset the current row and column, so writing
            // starts at the template cell itself.
            SetStartRow(cell.RowIndex);
            SetStartColumn(cell.ColumnIndex);
            // Only string cells keep their text here; cellText is later used in the out-of-range
            // messages.
            if (cell.CellType == CellType.String)
                cellText = cell.StringCellValue;
        }
        // The result of Configure is discarded; a cell that matches no directive keeps commandType
        // EmptyValue.
        Configure();
    }

    /// <summary>
    /// Runs the full configuration first and then replaces whatever value ReadValue produced with
    /// the given one, which also marks the sheet for refresh.
    /// </summary>
    public CellCandidate(SheetSync context, ICell cell, IPlcValue plcValue)
        : this(context, cell)
    {
        SetPlcValue(plcValue);
    }
    /// <summary>
    /// Static lock shared by all instances; ShowGetDataException holds it while building and
    /// appending a message.
    /// </summary>
    public static readonly object syncLock = new object();

    /// <summary>
    /// Static list that collects error texts from every instance and sheet; nothing in this class
    /// removes entries.
    /// </summary>
    public static List<string> errorMessages = new List<string>();

    public HSSFCellStyle GetCellStyle()
    {
        return cellStyle;
    }

    public void SetCellStyle(HSSFCellStyle cellStyle)
    {
        this.cellStyle = cellStyle;
    }

    public int GetRepeatCount()
    {
        return repeatCount;
    }

    public void SetRepeatCount(int repeatCount)
    {
        this.repeatCount = repeatCount;
    }

    public int GetStartRow()
    {
        return startRow;
    }

    public void SetStartRow(int startRow)
    {
        this.startRow = startRow;
        // Moving the start also moves the write position back to it, so calling this mid-run
        // restarts the sequence.
        SetCurrentRow(startRow);
    }

    public int GetStartColumn()
    {
        return startColumn;
    }

    public void SetStartColumn(int startColumn)
    {
        this.startColumn = startColumn;
        SetCurrentColumn(startColumn);
    }

    public int GetCurrentRow()
    {
        return currentRow;
    }

    public void SetCurrentRow(int currentRow)
    {
        this.currentRow = currentRow;
    }

    public int GetCurrentColumn()
    {
        return currentColumn;
    }

    public void SetCurrentColumn(int currentColumn)
    {
        this.currentColumn = currentColumn;
    }

    public string GetCellText()
    {
        return cellText;
    }

    public void SetCellText(string cellText)
    {
        this.cellText = cellText;
    }

    public ICell GetCell()
    {
        return cell;
    }

    public void SetCell(ICell cell)
    {
        this.cell = cell;
    }

    public string GetCommandType()
    {
        return commandType;
    }

    public void SetCommandType(string commandType)
    {
        this.commandType = commandType;
    }

    public int GetRowStep()
    {
        return rowStep;
    }

    public void SetRowStep(int rowStep)
    {
        this.rowStep = rowStep;
    }

    public int GetColumnStep()
    {
        return columnStep;
    }

    public void SetColumnStep(int columnStep)
    {
        this.columnStep = columnStep;
    }

    public SheetSync GetContext()
    {
        return context;
    }

    private void SetContext(SheetSync context)
    {
        this.context = context;
    }

    public IPlcValue GetPlcValue()
    {
        return plcValue;
    }

    internal void SetPlcValue(IPlcValue plcValue)
    {
        // Any change of value, including null, flags the sheet for refresh, so a context must
        // already be set.
        GetContext().SetNeedsRefresh(true);
        this.plcValue = plcValue;
    }

    /// <summary>
    /// Letters of the template column, computed in the constructor; null when the instance was
    /// built without a cell.
    /// </summary>
    public string ColumnLabel()
    {
        return columnLabel;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public bool GetFlag()
    {
        return flag;
    }

    public void SetFlag(bool flag)
    {
        this.flag = flag;
    }

    public string GetAddress()
    {
        return address;
    }

    public void SetAddress(string address)
    {
        this.address = address;
    }

    public string GetParameter()
    {
        return parameter;
    }

    public void SetParameter(string parameter)
    {
        this.parameter = parameter;
    }

    public void SetIsVariable(bool isVariable)
    {
        this.isVariable = isVariable;
    }

    /// <summary>
    /// Bits of the PLC value, 0 without one.
    /// </summary>
    public int GetNumberOfBits()
    {
        return GetPlcValue() == null ? 0 : GetPlcValue().Type.Size * 8;
    }

    /// <summary>
    /// The template cell's reference, such as B3.
    /// </summary>
    public string GetDisplayName()
    {
        return ColumnLabel() + (GetStartRow() + 1);
    }

    public string GetDataType()
    {
        return dataType;
    }

    public void SetDataType(string dataType)
    {
        this.dataType = dataType;
    }

    /// <summary>
    /// Set by Configure to the merged range that holds the template cell and shared with the
    /// sheet's display regions; stays null for unmerged cells.
    /// </summary>
    public MergedRegionHelper mergedRegion;

    private string columnLabel;
    private SheetSync context;
    private IPlcValue plcValue;
    private int rowStep;
    private int columnStep;
    private HSSFCellStyle cellStyle;
    private ICell cell;
    private String cellText;
    private string commandType;
    private bool flag;
    private bool isVariable;
    private string address;
    private string parameter;
    private string dataType;
    private string label;
    /// <summary>
    /// -1 means no repeat limit, so IncrementIndex checks only the sheet bounds; a positive count
    /// bounds the range and zero skips all checks.
    /// </summary>
    private int repeatCount = -1;
    /// <summary>
    /// All positions stay -1 until a cell is supplied.
    /// </summary>
    private int startRow = -1;
    private int startColumn = -1;
    private int currentRow = -1;
    private int currentColumn = -1;
    private bool enabled = true;

    /// <summary>
    /// Configures the binding from the expression in the cell.
    /// </summary>
    private bool Configure()
    {
        // Expression cell value.
        string expression;

        // Is configured?
        bool configured = true;
        // Without a cell nothing is parsed and commandType stays null.
        if (GetCell() == null)
        {
            return false;
        }

        // Non-string cells such as numbers, formulas and booleans count as empty here;
        // WriteValueToCell later copies them as content.
        expression = String.Empty;
        if (GetCell().CellType == CellType.String)
            expression = GetCell().StringCellValue.ToLower();

        // Branches are tested in order and the first matching prefix wins, so a key that starts
        // with another key must be tested before that key.
        if (String.IsNullOrWhiteSpace(expression))
        {
            commandType = ConfigKeys.EmptyValue;
            configured = false;
        }
        else if (expression.StartsWith(ConfigKeys.PlcIpAddressKey))
        {
            // The text after the key becomes the PLC IP address in the config, forces a region
            // rebuild, and sets the static default sheet name shared by all sheets.
            GetContext().GetWorkbook().GetSettings().SetPlcIpAddress(expression.Replace(ConfigKeys.PlcIpAddressKey, String.Empty));
            GetContext().SetNeedsRegionRebuild(true);
            SheetSync.defaultSheetName = GetContext().SheetName();
            context.FindOrCreateVariable(this, ConfigKeys.PlcIpAddressKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.RackKey))
        {
            // Convert.ToInt32 throws on non-numeric text and nothing here catches it, so the
            // exception leaves the constructor; the slot branch behaves the same way.
            GetContext().GetWorkbook().GetSettings().SetRack(Convert.ToInt32(expression.Replace(ConfigKeys.RackKey, String.Empty)));
            context.FindOrCreateVariable(this, ConfigKeys.RackKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.SlotKey))
        {
            GetContext().GetWorkbook().GetSettings().SetSlot(Convert.ToInt32(expression.Replace(ConfigKeys.SlotKey, String.Empty)));
            context.FindOrCreateVariable(this, ConfigKeys.SlotKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.DeviceTypeKey))
        {
            // The device type text is compared after lower-casing; text that matches nothing
            // selects the fallback type in ParseDeviceType.
            GetContext().GetWorkbook().GetSettings().SetDeviceType(ParseDeviceType(expression.Replace(ConfigKeys.DeviceTypeKey, String.Empty)));
            context.FindOrCreateVariable(this, ConfigKeys.DeviceTypeKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.DestinationPathKey))
        {
            // Reads the original cell text, not the lower-cased expression, so the value keeps its
            // case; the key's length is cut off and surrounding spaces are trimmed.
            string sourceText = cell.StringCellValue.Substring(ConfigKeys.DestinationPathKey.Length).Trim();
            GetContext().GetWorkbook().GetSettings().SetDestinationPath(sourceText);
            context.FindOrCreateVariable(this, ConfigKeys.DestinationPathKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.FileNameKey))
        {
            // The token also comes from the original text; the binding is registered under the
            // token in the config and in the workbook's binding list.
            string token = GetCell().StringCellValue.Substring(ConfigKeys.FileNameKey.Length).Trim();
            GetContext().GetWorkbook().GetSettings().AssignBinding(token, this);
            GetContext().GetWorkbook().ApplySettings(this);
            context.FindOrCreateVariable(this, ConfigKeys.FileNameKey, false);
        }
        else if (expression.StartsWith(ResourceStrings.GetString(-1266327761)))
        {
            // IsSameCell compares sheet name, row and column, so configuring the same template
            // cell again does not queue it twice.
            if (!PlcSubscription.PendingCells.Exists(IsSameCell))
                PlcSubscription.PendingCells.Add(GetCell());

            if (expression.StartsWith(ConfigKeys.TriggerKey))
            {
                expression = expression.Replace(ConfigKeys.TriggerKey, String.Empty);
                // Replaces the sheet's trigger with a new subscription built from the rest of the
                // text; the interval and mode directives change this trigger, so it must exist
                // before they are configured.
                GetContext().SetTrigger(CreateSubscription(expression));
                context.FindOrCreateVariable(this, ConfigKeys.TriggerKey, false);
            }
            else if (expression.StartsWith(ConfigKeys.IntervalKey))
            {
                int interval = -1;
                // A non-numeric interval shows a message and returns early, which skips the
                // merged-cell handling and the variable registration.
                if (!int.TryParse(expression.Replace(ConfigKeys.IntervalKey, String.Empty), out interval))
                {
                    ExportController.GetInstance().ShowMessage(string.Concat(new object[] { ResourceStrings.GetString(-1266327780), expression, ResourceStrings.GetString(-1266327571), GetCell().Sheet.SheetName, ResourceStrings.GetString(-1266327589), GetCell().RowIndex }), true, false, false);
                    return false;
                }
                // GetTrigger must be non-null here, and within this class only the connection
                // branch above sets it.
                GetContext().GetTrigger().SetInterval(interval);
                context.FindOrCreateVariable(this, ConfigKeys.IntervalKey, false);
            }
            else if (expression.StartsWith(ConfigKeys.TriggerModeKey))
            {
                int mode = -1;
                if (!int.TryParse(expression.Replace(ConfigKeys.TriggerModeKey, String.Empty), out mode))
                {
                    ExportController.GetInstance().ShowMessage(string.Concat(new object[] { ResourceStrings.GetString(-1266327601), expression, ResourceStrings.GetString(-1266327571), GetCell().Sheet.SheetName, ResourceStrings.GetString(-1266327589), GetCell().RowIndex }), true, false, false);
                    return false;
                }
                // ConfigureMode rebuilds the trigger as the class for the mode; its result is not
                // checked, and an unknown number only shows a message.
                this.ConfigureMode(GetContext(), mode);
                context.FindOrCreateVariable(this, ConfigKeys.TriggerModeKey, false);
            }
            else if (expression.StartsWith(ConfigKeys.AcknowledgeKey))
            {
                try
                {
                    string acknowledge = expression.Replace(ConfigKeys.AcknowledgeKey, String.Empty);
                    // Expects NAME,MODE split at the first comma; for example the remainder X,2
                    // gives name X and mode 2. Without a comma, Substring(0, -1) throws, and like
                    // a bad number the message goes to errorMessages instead of stopping
                    // configuration.
                    int separator = acknowledge.IndexOf(',');
                    string acknowledgeName = acknowledge.Substring(0, separator);
                    int acknowledgeMode = Convert.ToInt32(acknowledge.Substring(separator + 1));
                    context.ConfigureAcknowledge(this, acknowledgeName, acknowledgeMode);
                }
                catch (Exception ex)
                {
                    errorMessages.Add(ResourceStrings.GetString(-1266327651) + ex.Message);
                }
            }
        }
        else if (expression.StartsWith(ConfigKeys.AddressPrefix))
        {
            // ReadValue splits the lower-cased expression and builds the controller value;
            // commandType is set even when ReadValue returns false, so the cell stays an address
            // binding.
            ReadValue(expression);
            commandType = ConfigKeys.AddressPrefix;
        }
        else if (expression.StartsWith(ConfigKeys.OverrideExistingFileKey))
        {
            // The remainder must be an integer; exactly 1 gives true and any other number gives
            // false. The AppendTriggeredSheetNamesKey branch below works the same way.
            GetContext().GetWorkbook().GetSettings().SetOverrideExistingFile(Convert.ToBoolean(Convert.ToInt32(expression.Replace(ConfigKeys.OverrideExistingFileKey, String.Empty)) == 1));
            context.FindOrCreateVariable(this, ConfigKeys.OverrideExistingFileKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.AppendTriggeredSheetNamesKey))
        {
            GetContext().GetWorkbook().GetSettings().SetAppendTriggeredSheetNames(Convert.ToBoolean(Convert.ToInt32(expression.Replace(ConfigKeys.AppendTriggeredSheetNamesKey, String.Empty)) == 1));
            context.FindOrCreateVariable(this, ConfigKeys.AppendTriggeredSheetNamesKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.OutputFormatKey))
        {
            // Unlike most branches, the remainder here is neither trimmed nor lower-cased, so
            // spaces after the key stay in the value.
            GetContext().GetWorkbook().GetSettings().SetOutputFormat(GetCell().StringCellValue.Substring(ConfigKeys.OutputFormatKey.Length));
            context.FindOrCreateVariable(this, ConfigKeys.OutputFormatKey, false);
        }
        else if (expression.StartsWith(ConfigKeys.AutostartKey))
        {
            string enabledText = expression.Replace(ConfigKeys.AutostartKey, String.Empty);
            // Convert.ToBoolean accepts only true or false in any case; the flag is kept on this
            // instance and copied to the config.
            SetFlag(Convert.ToBoolean(enabledText));
            GetContext().GetWorkbook().GetSettings().SetAutostart(GetFlag());
            context.FindOrCreateVariable(this, ConfigKeys.AutostartKey, true);
        }
        else if (expression.StartsWith(ConfigKeys.MaxCountOfFilesKey))
        {
            // An empty remainder keeps the timeout at -1; any other text must be an integer.
            string timeoutText = expression.Replace(ConfigKeys.MaxCountOfFilesKey, String.Empty);
            int timeout = -1;
            if (!String.IsNullOrWhiteSpace(timeoutText))
            {
                timeout = Convert.ToInt32(timeoutText);
            }
            GetContext().GetWorkbook().GetSettings().SetMaxCountOfFiles(timeout);
            context.FindOrCreateVariable(this, ConfigKeys.MaxCountOfFilesKey, true);
        }
        else if (expression.StartsWith(ConfigKeys.RegionKey))
        {
            if (GetContext().GetRegions() == null)
            {
                GetContext().SetRegions(new List<MergeRegionEditor>());
            }

            // Reads the original text so the region name and first field keep their case.
            string definition = GetCell().StringCellValue.Replace(ConfigKeys.RegionKey, String.Empty);

            if (definition.Length > 0)
            {
                // NOTE: Name may be empty, so found index can be 0.
                int nameStart = definition.IndexOf('[');
                // A '[' at position 0 and a missing '[' both make the name start at 0.
                nameStart = nameStart <= 0 ? 0 : nameStart;

                // Parse the start of the region definition.
                int index = definition.IndexOf(ResourceStrings.GetString(-1266327940));
                // The fields start two characters past the resource marker when it is found after
                // position 0, and otherwise at 0.
                if (index > 0)
                {
                    index = index + 2;
                }
                else
                {
                    index = 0;
                }

                string name = String.Empty;
                if (index > 0)
                {
                    name = definition.Substring(nameStart, definition.Length - index);
                }

                // Parse name.
                if (!String.IsNullOrWhiteSpace(name))
                {
                    name = name.Replace('[', ' ').Replace(']', ' ').Trim();
                }
                else if (definition[index] == ',')
                {
                    index++;
                }

                definition = definition.Substring(index);

                // Split and check result: 4 fields.
                string[] fields = definition.Split(',');
                // Exactly four comma fields form a region: A,1,2,3 gives a region named after the
                // sheet with text A and the integers 1, 2 and 3. int.Parse throws on non-numeric
                // parts.
                if (fields.Count() == 4)
                {
                    name = String.IsNullOrWhiteSpace(name) ? GetContext().SheetName() : name;

                    MergeRegionEditor region = new MergeRegionEditor(name, fields[0].Trim(), int.Parse(fields[1]),
                        int.Parse(fields[2]), int.Parse(fields[3]));
                    // The region goes into both the sheet's list and the workbook-wide list, which
                    // is created on first use.
                    GetContext().GetRegions().Add(region);

                    if (GetContext().GetWorkbook().GetRegionItems() == null)
                        GetContext().GetWorkbook().SetRegionItems(new List<MergeRegionEditor>());
                    GetContext().GetWorkbook().GetRegionItems().Add(region);

                    context.FindOrCreateVariable(this, ConfigKeys.RegionKey, false).SetDescription(name);
                }
                else
                {
                    // A definition without four fields still registers the cell with its region
                    // name but adds no region.
                    context.FindOrCreateVariable(this, ConfigKeys.RegionKey, false).SetDescription(name);
                }
            }
        }
        else if (expression.StartsWith(ConfigKeys.TimestampKey))
        {
            string labelText = GetCell().StringCellValue.Replace(ConfigKeys.TimestampKey, String.Empty);
            SetLabel(labelText);
            context.FindOrCreateVariable(this, ConfigKeys.TimestampKey, true);
        }
        else
        {
            commandType = ConfigKeys.EmptyValue;
            configured = false;
        }
        // Runs for every directive and for plain cells alike, but not after the early returns
        // above.
        if (GetCell().IsMergedCell)
        {
            bool found = false;
            if (GetContext().GetDisplayRegions() != null && GetContext().GetDisplayRegions().Count > 0)
            {
                // Reuses a helper already recorded for the sheet when one contains the cell, so
                // the cells of one merged area share one helper.
                MergedRegionHelper existing = GetContext().GetDisplayRegions().Where(this.ContainsCell).FirstOrDefault();
                if (existing != null)
                {
                    mergedRegion = existing;
                    found = true;
                }
            }
            if (found == false)
                for (int i = 0; i < GetContext().GetSheet().NumMergedRegions; i++)
                {
                    CellRangeAddress range = GetContext().GetSheet().GetMergedRegion(i);
                    if (range.IsInRange(this.cell.RowIndex, this.cell.ColumnIndex))
                    {
                        mergedRegion = new MergedRegionHelper(range);
                        GetContext().GetDisplayRegions().Add(mergedRegion);
                    }
                }
        }
        // False for empty and unrecognised cells; true for every recognised directive, even when
        // its value failed to parse inside a caught branch.
        return configured;
    }

    /// <summary>
    /// Replaces the trigger of the sheet by one of the given mode.
    /// </summary>
    /// <param name="sheet">The sheet.</param>
    /// <param name="modeValue">The mode number.</param>
    /// <returns>Whether the mode number is known.</returns>
    private bool ConfigureMode(SheetSync sheet, int modeValue)
    {
        PlcSubscription trigger = sheet.GetTrigger();
        PlcSubscription.Mode mode;
        bool found;
        mode = PlcSubscription.Mode.Inactive;

        found = false;
        // Searches the enum for a member with this number; when none matches, mode stays Inactive.
        foreach (PlcSubscription.Mode candidate in Enum.GetValues(typeof(PlcSubscription.Mode)))
        {
            if (modeValue == (Int32)candidate)
            {
                mode = candidate;
                found = true;
                break;
            }
        }

        // Inactive and unknown numbers leave the current trigger untouched. The other modes build
        // the new trigger from the current one's value, last value, cell, type code, interval and
        // acknowledge settings, so the current trigger and its value must be set.
        switch (mode)
        {
            case PlcSubscription.Mode.OnChange:
                sheet.SetTrigger(new PlcValueChangeMonitor(trigger.GetValue(), trigger.GetLastValue(), trigger.GetCell(), trigger.GetValue().Type.TypeCode.ToString(), GetContext(), trigger.GetIntervalTicks(), trigger.GetAcknowledgeFlag(), trigger.GetAcknowledgeMode()));
                break;

            case PlcSubscription.Mode.Condition:
                sheet.SetTrigger(new ConditionTrigger(trigger.GetValue(), trigger.GetLastValue(), trigger.GetCell(), trigger.GetValue().Type.TypeCode.ToString(), GetContext(), trigger.GetIntervalTicks(), trigger.GetAcknowledgeFlag(), trigger.GetAcknowledgeMode()));
                break;

            case PlcSubscription.Mode.Edge:
                sheet.SetTrigger(new EdgeTrigger(trigger.GetValue(), trigger.GetLastValue(), trigger.GetCell(), trigger.GetValue().Type.TypeCode.ToString(), GetContext(), trigger.GetIntervalTicks(), trigger.GetAcknowledgeFlag(), trigger.GetAcknowledgeMode()));
                break;

            case PlcSubscription.Mode.Interval:
                sheet.SetTrigger(new IntervalMonitor(trigger.GetValue(), trigger.GetLastValue(), trigger.GetCell(), trigger.GetValue().Type.TypeCode.ToString(), GetContext(), trigger.GetIntervalTicks(), trigger.GetAcknowledgeFlag(), trigger.GetAcknowledgeMode()));
                break;
        }

        if (!found)
        {
            ExportController.GetInstance().ShowMessage(ResourceStrings.GetString(-1266327949), true, false, false);
        }

        return found;
    }

    /// <summary>
    /// Creates the subscription described by a connection expression.
    /// </summary>
    /// <param name="plcTagRef">The connection expression.</param>
    private PlcSubscription CreateSubscription(string plcTagRef)
    {
        // Parts are name, type name and an optional parameter; fewer than two parts throws, and
        // any count other than three leaves the parameter null.
        string[] plcMember = plcTagRef.Split(',');
        string plcName = plcMember[0];
        string parameterText;
        int slot;
        string typeName = plcMember[1];
        slot = 0;
        if (plcMember.Count() == 3)
        {
            parameterText = plcMember[2];
        }
        else
        {
            parameterText = null;
        }

        // A name containing '[' is split on it: the text before the first '[' is dropped, the
        // second segment becomes the name, and the third, with the resource marker removed, is
        // parsed as the slot. Without '[' the slot is 0.
        if (plcName.Contains('['))
        {
            string[] nameParts = plcName.Split('[');
            plcName = nameParts[1];
            slot = Convert.ToInt32(nameParts[2].Replace(ResourceStrings.GetString(-1266322841), string.Empty));
        }

        return PlcValueFactory.CreateItem(plcName, typeName, slot, parameterText, GetCell(), GetContext());
    }

    /// <summary>
    /// Converts a textual notation to device type.
    /// </summary>
    /// <param name="deviceTypeString">The device type string.</param>
    /// <returns>The device type.</returns>
    private SiemensDeviceType ParseDeviceType(string deviceTypeString)
    {
        // Exact comparisons against resource texts; any other text, including empty, returns the
        // fallback type at the end.
        if (deviceTypeString == ResourceStrings.GetString(-1266327994))
            return SiemensDeviceType.Logo;

        if (deviceTypeString == ResourceStrings.GetString(-1266328005))
            return SiemensDeviceType.S71200;

        if (deviceTypeString == ResourceStrings.GetString(-1266328018))
            return SiemensDeviceType.S71500;

        if (deviceTypeString == ResourceStrings.GetString(-1266328031))
            return SiemensDeviceType.S7200;

        return SiemensDeviceType.S7300_400;
    }

    /// <summary>
    /// Handles the value address expression.
    /// </summary>
    public Boolean ReadValue(String cellTextCell)
    {
        Boolean val = true;
        Exception streamEx = null;

        // Address, data type and parameter are cleared first so a failed parse leaves no stale
        // text.
        SetAddress(String.Empty);
        SetDataType(String.Empty);
        SetParameter(String.Empty);

        String[] sectionHeader = cellTextCell.Split(',');
        // Part 0 is the key and is ignored. Three parts KEY,A,T give address A and type T with an
        // empty parameter, and a fourth part becomes the parameter. Any other count returns false
        // with no message and leaves the current value untouched.
        if (sectionHeader.Count() == 3 || sectionHeader.Count() == 4)
        {
            SetAddress(sectionHeader[1]);
            SetDataType(sectionHeader[2]);
            SetParameter(String.Empty);
            if (sectionHeader.Count() == 4)
            {
                SetParameter(sectionHeader[3]);
            }
        }
        else
        {
            streamEx = new ArgumentException(cellTextCell + ResourceStrings.GetString(-1266328059));
            return false;
        }

        try
        {
            // The label passed to the factory combines the column letters with the zero-based
            // start row.
            IPlcValue value = PlcValueFactory.CreateValue(GetAddress(), GetDataType(), GetParameter(), String.Format(ResourceStrings.GetString(-1266327863), ColumnLabel(), GetStartRow()), out streamEx);
            // The value is replaced when none exists yet or when the new one has a different
            // address. An equal address keeps the existing object, and a null result leaves an
            // existing value in place.
            if (GetPlcValue() == null || value != null
                && value.Type.Address != GetPlcValue().Type.Address)
            {
                SetPlcValue(value);
            }
        }
        catch (Exception ex)
        {
            // A thrown error and an error returned through streamEx are handled alike: both
            // report, clear the value and make the method return false.
            ShowGetDataException(GetAddress(), GetDataType(), ex);
            val = false;
            SetPlcValue((IPlcValue)null);
        }
        if (streamEx != null)
        {
            ShowGetDataException(GetAddress(), GetDataType(), streamEx);
            val = false;
            SetPlcValue((IPlcValue)null);
        }

        return val;
    }

    /// <summary>
    /// Shows the get data exception.
    /// </summary>
    /// <param name="address">The address.</param>
    /// <param name="dataType">The data type.</param>
    /// <param name="ex">The ex.</param>
    private void ShowGetDataException(string address, string dataType, Exception ex)
    {
        lock (syncLock)
        {
            // Falls back to the one-based column number when no letters result; the row is shown
            // one-based as well.
            string columnName = ToColumnLetters(cell.ColumnIndex);
            if (string.IsNullOrWhiteSpace(columnName))
                columnName = (cell.ColumnIndex + 1).ToString();

            String message = String.Format(ResourceStrings.GetString(-1266327894),
                cell.Sheet.SheetName,
                cell.RowIndex + 1, columnName, address, dataType, ex.Message);
            errorMessages.Add(message);
            ExportController.GetInstance().ShowMessage(ResourceStrings.GetString(-1266328234) + message, true, false, false);
        }
    }

    /// <summary>
    /// Outputs a tag data to the target cell.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="formatValue">The value to render string.</param>
    public void WriteValueToCell(object value, string formatValue)
    {
        // A disabled binding neither writes nor advances.
        if (!IsEnabled())
            return;

        // Get current cell.
        ICell target = context.WriteCell(this);
        if (target == null)
        {
            string message = ResourceStrings.GetString(-1266328257) + GetCellText() + ResourceStrings.GetString(-1266328316) + GetContext().SheetName();
            errorMessages.Add(message);
            ExportController.GetInstance().ShowMessage(message, true, false, false);
            GetContext().SetWorkbookDirtyLocked();
            return;
        }

        if (IsEnabled())
        {
            // The TimestampKey command writes the current local time instead of any value.
            if (GetCommandType() == ConfigKeys.TimestampKey)
            {
                target.SetCellValue(DateTime.Now);
            }
            else if (GetPlcValue() != null)
            {
                // A non-null formatValue takes precedence over the typed value: the formatted text
                // with the address is written and also shown as a message.
                if (formatValue != null)
                {
                    string formatString = string.Format(ResourceStrings.GetString(-1266328075), formatValue, GetPlcValue().Type.Address);
                    target.SetCellValue(formatString);

                    string columnName = ToColumnLetters(target.ColumnIndex);
                    if (string.IsNullOrWhiteSpace(columnName))
                        columnName = target.ColumnIndex + 1.ToString();

                    ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.GetString(-1266328089), target.Sheet.SheetName, target.RowIndex + 1, columnName, formatString), true, false, false);
                }
                else if (GetPlcValue() is PlcInt16)
                {
                    target.SetCellValue((double)(Int16)value);
                }
                else if (GetPlcValue() is PlcInt32)
                {
                    target.SetCellValue((double)(Int32)value);
                }
                else if (GetPlcValue() is PlcBoolean)
                {
                    target.SetCellValue((Boolean)value);
                }
                else if (GetPlcValue() is PlcByte)
                {
                    target.SetCellValue((double)(byte)value);
                }
                else if (GetPlcValue() is PlcChar)
                {
                    target.SetCellValue(((char)value).ToString());
                }
                else if (GetPlcValue() is PlcDate)
                {
                    target.SetCellValue((DateTime)value);
                }
                else if (GetPlcValue() is PlcDateTime)
                {
                    target.SetCellValue((DateTime)value);
                }
                else if (GetPlcValue() is PlcTime)
                {
                    // Durations are written as total milliseconds, so 1.5 seconds gives 1500,
                    // while a time of day is written as text.
                    target.SetCellValue(((TimeSpan)value).TotalMilliseconds);
                }
                else if (GetPlcValue() is PlcTimeOfDay)
                {
                    target.SetCellValue(((TimeSpan)value).ToString());
                }
                else if (GetPlcValue() is PlcReal)
                {
                    target.SetCellValue((double)(float)value);
                }
                else if (GetPlcValue() is PlcUInt16)
                {
                    target.SetCellValue((double)(UInt16)value);
                }
                else if (GetPlcValue() is PlcUInt32)
                {
                    target.SetCellValue((double)(UInt32)value);
                }
                else if (GetPlcValue() is PlcDouble)
                {
                    target.SetCellValue((Double)value);
                }
                else if (GetPlcValue() is PlcString)
                {
                    // A value type not listed here writes nothing, yet the position still advances
                    // below.
                    target.SetCellValue((String)value);
                }
            }
            else
            {
                // Without a controller value the template cell's own content is repeated; a blank
                // template writes nothing.
                switch (GetCell().CellType)
                {
                    case CellType.Blank: break;

                    case CellType.Boolean:
                        target.SetCellValue(GetCell().BooleanCellValue);
                        break;

                    case CellType.Error:
                        // The error code is written as a plain number, not as an error cell.
                        target.SetCellValue((double)GetCell().ErrorCellValue);
                        break;

                    case CellType.Formula:
                        // A formula is shifted by the offset of the write position from the
                        // template only when the binding moves; with both steps at 0 it is copied
                        // unchanged.
                        if (GetRowStep() != 0 || GetColumnStep() != 0)
                        {
                            CopyFormula(GetContext().GetWorkbook().GetOutputWorkbook(), GetContext().GetWorkbookSheet(), (HSSFCell)GetCell(), (HSSFCell)target);
                        }
                        else
                            target.SetCellFormula(GetCell().CellFormula);
                        break;

                    case CellType.Numeric:
                        target.SetCellValue(GetCell().NumericCellValue);
                        break;

                    case CellType.String:
                        target.SetCellValue(GetCell().StringCellValue);
                        break;

                    default:
                        break;
                }
            }

            // Advances after each write: start row 4 with row step 1 writes rows 4, 5 and 6.
            // IncrementIndex then checks the new position.
            SetCurrentColumn(GetCurrentColumn() + GetColumnStep());
            SetCurrentRow(GetCurrentRow() + GetRowStep());
            this.IncrementIndex();
        }
    }

    public void CopyFormula(HSSFWorkbook workbook, HSSFSheet sheet, HSSFCell source, HSSFCell target)
    {
        HSSFEvaluationWorkbook evaluationWorkbook = HSSFEvaluationWorkbook.Create(workbook);
        FormulaTokenShifter shifter = new FormulaTokenShifter(NPOI.SS.SpreadsheetVersion.EXCEL97);
        // The formula is parsed in the context of the given sheet so that sheet-relative
        // references resolve there.
        Ptg[] parsedTokens = FormulaParser.Parse(source.CellFormula, evaluationWorkbook, FormulaType.Cell, workbook.GetSheetIndex(sheet.SheetName));
        // Offsets are taken before the position advances, so start row 4 and current row 6 shift
        // row references by 2.
        Ptg[] shiftedTokens = shifter.ShiftTokens(parsedTokens, GetCurrentRow() - GetStartRow(), GetCurrentColumn() - GetStartColumn());
        target.SetCellFormula(FormulaRenderer.ToFormulaString(evaluationWorkbook, shiftedTokens));
    }

    private void IncrementIndex()
    {
        // -1 means unlimited. Only the sheet limits, rows 0 to 65000 and columns 0 to 250, are
        // checked; leaving them records an error, calls SetWorkbookDirtyLocked and sets
        // isDesignHidden.
        if (GetRepeatCount() == -1)
        {
            // Check cell address.
            if (GetCurrentRow() < 0 || GetCurrentRow() > 65000
                || GetCurrentColumn() < 0 || GetCurrentColumn() > 250)
            {
                string message = ResourceStrings.GetString(-1266328257) + GetCellText() + ResourceStrings.GetString(-1266328316) + GetContext().SheetName();
                errorMessages.Add(message);
                ExportController.GetInstance().ShowMessage(message, true, false, false);
                GetContext().SetWorkbookDirtyLocked();
                GetContext().isDesignHidden = true;
                return;
            }
        }
        else if (GetRepeatCount() > 0)
        {
            // Rows and columns are checked independently, and a repeat count of 0 matches neither
            // branch, so nothing is checked.
            if (GetRowStep() > 0)
            {
                // The last allowed row is start plus step times (count minus 1). Start 4, step 1
                // and count 3 give 6, so after row 6 is written the current row 7 exceeds it and
                // the sheet is flagged.
                if (GetCurrentRow() > GetStartRow() + GetRowStep() * (GetRepeatCount() - 1))
                {
                    GetContext().SetWorkbookDirtyLocked();
                    GetContext().isDesignHidden = true;
                }
            }
            else
            {
                // With a negative step the sheet is flagged once the row passes below the bound;
                // with step 0 the bound equals the start row and never triggers.
                if (GetCurrentRow() < GetStartRow() + GetRowStep() * (GetRepeatCount() - 1))
                {
                    GetContext().SetWorkbookDirtyLocked();
                    GetContext().isDesignHidden = true;
                }

            }

            if (GetColumnStep() > 0)
            {
                // Columns use the same bound and are also capped at 250 when moving right.
                if (GetCurrentColumn() > GetStartColumn() + GetColumnStep() * (GetRepeatCount() - 1) || GetCurrentColumn() > 250)
                {
                    GetContext().SetWorkbookDirtyLocked();
                    GetContext().isDesignHidden = true;
                    return;
                }
            }
            else if (GetCurrentColumn() < GetStartColumn() + GetColumnStep() * (GetRepeatCount() - 1))
            {
                GetContext().SetWorkbookDirtyLocked();
                GetContext().isDesignHidden = true;
            }
        }
    }

    /// <summary>
    /// Gets a column name by number.
    /// </summary>
    /// <param name="id">The id.</param>
    /// <returns></returns>
    public static string ToColumnLetters(long id)
    {
        // Bijective base 26 on a zero-based index: shifting to one-based and decrementing before
        // each digit avoids a zero digit. 0 gives A, 25 gives Z, 27 gives AB, and -1 or less gives
        // an empty string.
        id++;
        char A = 'A';
        int Z_A_1 = 'Z' - A + 1;
        StringBuilder sb = new StringBuilder();
        while (id > 0)
        {
            id--;
            sb.Insert(0, (char)(id % Z_A_1 + A));
            id /= Z_A_1;
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // Without a cell the text is empty; otherwise the template text and the current value are
        // combined through a resource format.
        if (cell == null)
            return String.Empty;
        return string.Format(ResourceStrings.GetString(-1266328147), cell.ToString(), GetPlcValue());
    }

    /// <summary>
    /// Predicate for PendingCells.Exists: cells are equal by sheet name, row and column, not by
    /// reference.
    /// </summary>
    private bool IsSameCell(ICell other)
    {
        if (other.Sheet.SheetName == GetCell().Sheet.SheetName)
            if (other.RowIndex == GetCell().RowIndex)
                return other.ColumnIndex == GetCell().ColumnIndex;

        return false;
    }

    /// <summary>
    /// Predicate for the display-region search: true when the template cell lies inside the
    /// region's range.
    /// </summary>
    private bool ContainsCell(MergedRegionHelper region)
    {
        return region.RegionMergedCell.IsInRange(this.cell.RowIndex, this.cell.ColumnIndex);
    }
}
