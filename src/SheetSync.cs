/*
 * Keeps the state of one sheet of an export from PLC values into an NPOI HSSF workbook. The
 * constructor reads each non-blank template cell into a cell candidate. Later calls attach a PLC
 * trigger, named variable bindings and merge regions to those cells. ApplyTriggerSettings turns
 * the stored SheetSettings into a live subscription and then loads regions and acknowledge
 * settings; SaveSettings goes the other way and rebuilds SheetSettings from the live trigger.
 * Incoming values reach the same-named sheet of the output workbook through ApplyTupleUpdates and
 * WriteCell, which create rows, cells and shifted merged regions as needed.
 */
using IPS7Lnk.Advanced;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Lorvirix.S7ToExcel;


internal sealed partial class SheetSync : IComparable<SheetSync>
{

    #region Felder

    /// <summary>
    /// Owning manager: gives access to the output workbook, all sibling sheets, the shared
    /// active-subscription list and the settings copy.
    /// </summary>
    private ExportManager _exportManager;
    private string _sheetName;
    /// <summary>
    /// Template sheet the cells were read from; it is never written to.
    /// </summary>
    private HSSFSheet _sheet;
    /// <summary>
    /// Same-named sheet of the output workbook, reassigned by RefreshRegionBindings,
    /// ClearCellValues and ApplyCellStyles; WriteCell writes here, so one of those must have run
    /// first.
    /// </summary>
    private HSSFSheet _workbookSheet;
    /// <summary>
    /// Trigger subscription, null until ConfigureTriggerBinding runs with a non-blank address and
    /// type; SaveSettings and ApplyAcknowledgeSettings treat null as no trigger.
    /// </summary>
    private PlcSubscription _trigger;
    /// <summary>
    /// Cache of the cells that carry a PLC value, rebuilt by GetFilteredCells when null or when
    /// _needsRefresh is set.
    /// </summary>
    private List<CellCandidate> _filteredCells;
    private List<CellCandidate> _cells;
    private List<MergeRegionEditor> _regions;
    /// <summary>
    /// Row used to place the next variable binding; zero or below means not yet placed (see
    /// AdvanceRowCursor).
    /// </summary>
    private int _rowCursor;
    public int priority;
    /// <summary>
    /// Set from outside to force GetFilteredCells to rebuild its cache on the next call; cleared by
    /// that rebuild.
    /// </summary>
    private bool _needsRefresh;
    private bool _isRunning;
    [Browsable(false)]
    public bool isDesignHidden;
    private SheetSettings _settings;
    /// <summary>
    /// Read only by ApplyRegionCheck, together with the filtered cell count.
    /// </summary>
    private bool _needsRegionRebuild;
    private bool _rowSyncPending;
    private List<CellBinding> _variableBindings = new List<CellBinding>();
    /// <summary>
    /// Backup copy of the region helpers, filled by ApplyMergeMode(Backup) and read back by
    /// ApplyMergeMode(Restore).
    /// </summary>
    private List<MergedRegionHelper> _mergedRegions = new List<MergedRegionHelper>();
    /// <summary>
    /// Live region helpers. WriteCell adds each shifted region it merges here, so that a later
    /// write into the same block does not merge it again.
    /// </summary>
    private List<MergedRegionHelper> _displayRegions = new List<MergedRegionHelper>();
    /// <summary>
    /// True until the first AddRegionVariable call, which is the only call allowed to reuse an
    /// existing region binding.
    /// </summary>
    private bool _firstRegionVariable = true;
    private RegionDisplayCollection _regionDisplays = new RegionDisplayCollection();

    /// <summary>
    /// Default sheet name; ApplyRegionCheck and UpdateBinding compare against it.
    /// </summary>
    public static string defaultSheetName = ResourceStrings.Get(-1266331543);

    #endregion

    #region Konstruktor

    /// <summary>
    /// Initialisiert die Datenklasse eines Tabellenblatts und liest dessen Zellen ein.
    /// </summary>
    /// <param name="exportManager">Mutterklasse</param>
    /// <param name="sheet">Tabellenblatt</param>
    public SheetSync(ExportManager exportManager, HSSFSheet sheet)
    {
        // The manager and sheet are stored before LoadCells, because LoadCells reads the sheet
        // through GetSheet.
        _exportManager = exportManager;
        _sheet = sheet;
        _sheetName = sheet.SheetName;
        // Cells must be loaded before ApplyRegionCheck, which counts the filtered cells built from
        // this list.
        LoadCells();
        // On a new instance _needsRegionRebuild is still false, so this call has no effect here.
        // It only acts when called again after the flag has been set.
        ApplyRegionCheck();
    }

    #endregion

    #region öffentliche Methoden

    public List<MergedRegionHelper> GetDisplayRegions()
    {
        // Returns the live list itself, so callers that add to it change this sheet's state.
        return _displayRegions;
    }

    public void SetDisplayRegions(List<MergedRegionHelper> value)
    {
        _displayRegions = value;
    }

    public List<MergedRegionHelper> GetMergedRegions()
    {
        return _mergedRegions;
    }

    public void SetMergedRegions(List<MergedRegionHelper> value)
    {
        _mergedRegions = value;
    }

    /// <summary>
    /// False for a null list and for an empty one; GetRegions stays null until LoadRegions runs.
    /// </summary>
    public bool HasRegions()
    {
        if (GetRegions() != null)
        {
            return GetRegions().Count > 0;
        }
        return false;
    }

    public bool GetNeedsRegionRebuild()
    {
        return _needsRegionRebuild;
    }

    public void SetNeedsRegionRebuild(bool value)
    {
        _needsRegionRebuild = value;
    }

    public bool GetRowSyncPending()
    {
        return _rowSyncPending;
    }

    public void SetRowSyncPending(bool value)
    {
        _rowSyncPending = value;
    }

    /// <summary>
    /// Advances first, then returns. On a fresh sheet whose template's last row index is 12, the
    /// first call returns 13 and the next returns 14.
    /// </summary>
    internal int NextRowIndex()
    {
        AdvanceRowCursor();
        return _rowCursor;
    }

    internal void SetRowCursor(int value)
    {
        _rowCursor = value;
    }

    public bool GetNeedsRefresh()
    {
        return _needsRefresh;
    }

    public void SetNeedsRefresh(bool value)
    {
        _needsRefresh = value;
    }

    public HSSFSheet GetSheet()
    {
        return _sheet;
    }

    public void SetSheet(HSSFSheet value)
    {
        _sheet = value;
    }

    public HSSFSheet GetWorkbookSheet()
    {
        return _workbookSheet;
    }

    public string SheetName()
    {
        return _sheetName;
    }

    public void SetSheetName(string value)
    {
        _sheetName = value;
    }

    public List<CellCandidate> GetCells()
    {
        return _cells;
    }

    public void SetCells(List<CellCandidate> value)
    {
        _cells = value;
    }

    public ExportManager GetWorkbook()
    {
        return _exportManager;
    }

    /// <summary>
    /// The cache is built lazily. Clearing the flag after the rebuild means later calls reuse the
    /// same list until someone sets the flag again.
    /// </summary>
    public List<CellCandidate> GetFilteredCells()
    {
        if (_filteredCells == null || GetNeedsRefresh())
        {
            RebuildFilteredCells();
            SetNeedsRefresh(false);
        }
        return _filteredCells;
    }

    public void SetFilteredCells(List<CellCandidate> value)
    {
        _filteredCells = value;
    }

    public List<CellBinding> GetVariableBindings()
    {
        return _variableBindings;
    }

    public void SetVariableBindings(List<CellBinding> value)
    {
        _variableBindings = value;
    }

    public List<MergeRegionEditor> GetRegions()
    {
        return _regions;
    }

    public void SetRegions(List<MergeRegionEditor> value)
    {
        _regions = value;
    }

    public PlcSubscription GetTrigger()
    {
        return _trigger;
    }

    public void SetTrigger(PlcSubscription value)
    {
        _trigger = value;
    }

    public RegionDisplayCollection GetRegionDisplays()
    {
        return _regionDisplays;
    }

    public void SetRegionDisplays(RegionDisplayCollection value)
    {
        _regionDisplays = value;
    }

    /// <summary>
    /// PropertiesSheet of current sheet
    /// </summary>
    public SheetSettings GetSettings()
    {
        return _settings;
    }

    public void SetSettings(SheetSettings value)
    {
        _settings = value;
    }

    public bool GetIsRunning()
    {
        return _isRunning;
    }

    private void SetIsRunning(bool value)
    {
        _isRunning = value;
    }

    /// <summary>
    /// Marks a row sync as pending only when a rebuild is flagged and at most one cell reads a PLC
    /// value. In addition, either the manager has no settings copy or that copy's context sheet
    /// carries the default name. With two PLC cells, nothing changes whatever the settings are.
    /// </summary>
    public void ApplyRegionCheck()
    {
        if (GetNeedsRegionRebuild() && GetFilteredCells().Count <= 1)
        {
            if (GetWorkbook().GetSettingsCopy() == null || GetWorkbook().GetSettingsCopy() != null && GetWorkbook().GetSettingsCopy().GetContext().SheetName() == defaultSheetName)
            {
                SetRowSyncPending(true);
            }
        }
    }

    /// <summary>
    /// Puts the backed-up merged regions back onto the cells first. It then passes each cell's
    /// start column and row back through their setters with the values they already hold.
    /// </summary>
    public void ReapplyCellPositions()
    {
        ApplyMergeMode(MergeMode.Restore);
        foreach (CellCandidate celle in GetCells())
        {
            celle.SetStartColumn(celle.GetStartColumn());
            celle.SetStartRow(celle.GetStartRow());
        }
    }

    /// <summary>
    /// The settings are unpacked into plain strings and numbers, because ConfigureTriggerBinding
    /// takes text for the type and reference value. The trigger is configured before
    /// ApplyAcknowledgeSettings, which reads _trigger; regions are loaded in between.
    /// </summary>
    public void ApplyTriggerSettings()
    {
        string triggerAddress = GetSettings().PlcTriggerAddress;
        PlcTypeCode addressType = GetSettings().PLCAddressType;
        string typeName = addressType.ToString();
        string referenceValue = GetSettings().PlcReferenceValue.ToString();
        int interval = GetSettings().Interval;
        PlcSubscription.Mode mode = GetSettings().TriggerMode;
        ConfigureTriggerBinding(triggerAddress, typeName, referenceValue, interval, mode);
        LoadRegions();
        ApplyAcknowledgeSettings();
    }

    /// <summary>
    /// Backup copies the display list into a new merged list holding the same helper objects.
    /// Restore rebuilds the display list from the merged list.
    /// </summary>
    public void ApplyMergeMode(MergeMode mode)
    {
        if (mode == MergeMode.Backup)
        {
            SetMergedRegions(new List<MergedRegionHelper>());
            foreach (MergedRegionHelper region in GetDisplayRegions())
            {
                GetMergedRegions().Add(region);
            }
        }
        else if (mode == MergeMode.Restore)
        {
            SetDisplayRegions(new List<MergedRegionHelper>());
            foreach (MergedRegionHelper region in GetMergedRegions())
            {
                // The holder captures the region so that its Matches method can serve as the Where
                // predicate.
                RegionHolder holder = new RegionHolder();
                holder.Region = region;
                GetDisplayRegions().Add(holder.Region);
                // Matching uses each cell's template row and column. Candidates without a template
                // cell are skipped by RegionHolder.Matches.
                foreach (CellCandidate cell in GetCells().Where(holder.Matches))
                {
                    cell.mergedRegion = holder.Region;
                }
            }
        }
    }

    /// <summary>
    /// Needs an existing trigger. The int mode is cast straight to AcknowledgeMode, and the address
    /// text is converted to a PLC address for a boolean flag.
    /// </summary>
    public void ConfigureAcknowledge(CellCandidate cell, string address, int mode)
    {
        GetTrigger().SetAcknowledgeFlag(new PlcBoolean((PlcAddress)address));
        GetTrigger().SetAcknowledgeMode((PlcSubscription.AcknowledgeMode)mode);
        GetTrigger().SetHasAcknowledge(true);
        // Ensures a binding in the acknowledge group exists and is bound to the cell; the cell is
        // marked as not a variable.
        FindOrCreateVariable(cell, ConfigKeys.AcknowledgeKey, false);
        // Picks the first acknowledge-group binding, which is the one just found or created unless
        // another with the same group precedes it.
        GetTrigger().SetAcknowledgeBinding(GetVariableBindings().Where(DelegateCache.AcknowledgeVariableFilter ?? (DelegateCache.AcknowledgeVariableFilter = DelegateCache.Instance.MatchAcknowledgeVariable)).FirstOrDefault());
        UpdateBinding(_trigger.GetAcknowledgeBinding(), string.Format(ResourceStrings.Get(-1266331567), address, mode));
    }

    /// <summary>
    /// Looks up a binding whose group equals the given address and creates one named after this
    /// sheet if none exists. The cell is then bound, flagged, and its command type set to the
    /// address, which later makes MatchCellValue select it.
    /// </summary>
    public CellBinding FindOrCreateVariable(CellCandidate cell, string address, bool isVariable)
    {
        AddressHolder holder = new AddressHolder();
        holder.Address = address;
        if (GetVariableBindings() == null)
        {
            SetVariableBindings(new List<CellBinding>());
        }
        CellBinding binding = GetVariableBindings().Where(holder.Matches).FirstOrDefault();
        if (binding == null)
        {
            binding = new CellBinding(SheetName(), holder.Address);
            GetVariableBindings().Add(binding);
        }
        // A region binding that is already selected is not shared: a second region binding is
        // appended and used instead. Other groups always reuse the first match.
        if (holder.Address == ConfigKeys.RegionKey && binding.IsSelected())
        {
            binding = new CellBinding(SheetName(), holder.Address);
            GetVariableBindings().Add(binding);
        }
        binding.Bind(cell);
        cell.SetIsVariable(isVariable);
        cell.SetCommandType(holder.Address);
        return binding;
    }

    /// <summary>
    /// Builds a new settings object from the live state. Without a trigger it stores interval -1,
    /// the default type code, empty addresses and reference value, and Inactive modes.
    /// </summary>
    public void SaveSettings()
    {
        bool hasTrigger = _trigger != null;
        SetSettings(new SheetSettings()
        {
            PropertyRegions = GetRegionDisplays(),
            Interval = hasTrigger ? GetTrigger().GetIntervalTicks() : -1,
            PLCAddressType = hasTrigger ? ParseTypeCode(GetTrigger().GetName()) : default(PlcTypeCode),
            PlcReferenceValue = hasTrigger ? GetTrigger().GetLastValue().ToString() : string.Empty,
            PlcTriggerAddress = hasTrigger ? GetTrigger().GetValue().Type.Address.ToString() : string.Empty,
            PlcAcknowledgeAddress = hasTrigger && GetTrigger().GetAcknowledgeFlag() != null ? GetTrigger().GetAcknowledgeFlag().Type.Address.ToString() : string.Empty,
            PlcAcknowledgeValue = hasTrigger ? GetTrigger().GetAcknowledgeMode() : PlcSubscription.AcknowledgeMode.Inactive,
            TriggerMode = hasTrigger ? GetTrigger().GetMode() : PlcSubscription.Mode.Inactive,
            VariablesOfSheet = BuildVariables()
        });
    }

    /// <summary>
    /// Collects only the cells that read a PLC value, using the same filter as the filtered-cell
    /// cache.
    /// </summary>
    public ValueCollection BuildVariables()
    {
        ValueCollection variables = new ValueCollection();
        foreach (CellCandidate cell in GetCells().Where(DelegateCache.CellFilter ?? (DelegateCache.CellFilter = DelegateCache.Instance.MatchCell)))
        {
            variables.AddItem(cell);
        }
        return variables;
    }

    /// <summary>
    /// Current positions are reset to the template positions first, so each region applies to the
    /// unshifted layout. A region without an owning sheet is given this one.
    /// </summary>
    public void ApplyRegionsAndSort()
    {
        ResetCellPositions();
        foreach (MergeRegionEditor region in GetRegions())
        {
            if (region.GetSheet() == null)
            {
                region.SetSheet(this);
            }
            region.ApplyToSheet(GetSheet());
        }
        // OrderBy and ThenBy are stable, so cells with equal start row and column keep their
        // previous relative order.
        SetCells(GetCells().OrderBy(DelegateCache.CellRowKey ?? (DelegateCache.CellRowKey = DelegateCache.Instance.GetCellRow))
            .ThenBy(DelegateCache.CellColumnKey ?? (DelegateCache.CellColumnKey = DelegateCache.Instance.GetCellColumn))
            .ToList());
        GetWorkbook().ResolveWorkingMode();
    }

    /// <summary>
    /// Does nothing while the manager has no output workbook. Otherwise it locates the same-named
    /// output sheet by its index.
    /// </summary>
    public void RefreshRegionBindings()
    {
        if (_exportManager.GetOutputWorkbook() == null)
        {
            return;
        }
        _workbookSheet = _exportManager.GetOutputWorkbook().GetSheetAt(_exportManager.GetOutputWorkbook().GetSheetIndex(GetSheet().SheetName)) as HSSFSheet;

        foreach (MergeRegionEditor region in GetRegions())
        {
            if (region.GetSheet() == null)
            {
                region.SetSheet(this);
            }
            // Each region overwrites the running flag, so after the loop it reflects only the last
            // region processed.
            if (!region.ApplyToSheetWithShift(GetWorkbookSheet()))
            {
                SetIsRunning(false);
                if (HasRegions())
                {
                    // On a failed shift, the keep-format flag and the controller's busy state are
                    // changed under the manager's shared lock.
                    lock (ExportManager.syncLock)
                    {
                        GetWorkbook().SetKeepSourceFormat(true);
                        ExportController.GetInstance().SetBusy(false);
                    }
                }
            }
            else
            {
                SetIsRunning(true);
            }
        }
    }

    /// <summary>
    /// Returns without any change when the address or type name is blank. Otherwise it builds or
    /// reshapes the trigger, resolves its PLC value, ensures trigger, interval and mode bindings
    /// exist, writes their texts and registers the trigger with the workbook.
    /// </summary>
    public void ConfigureTriggerBinding(string address, string typeName, string referenceValue, int interval, PlcSubscription.Mode mode)
    {
        if (string.IsNullOrWhiteSpace(address) || string.IsNullOrWhiteSpace(typeName))
        {
            return;
        }
        if (GetTrigger() == null)
        {
            // A base trigger is created only when none exists; an existing one is reused and
            // reshaped below.
            SetTrigger(PlcValueFactory.CreateItemWithoutCell(address, typeName, 0, referenceValue, this));
        }

        string displayValue = referenceValue;
        // The reference value is compared in lower case against two resource strings, and each is
        // replaced by its own display text. Any other value is shown unchanged.
        if (referenceValue.ToLower() == ResourceStrings.Get(-1266337402) || referenceValue.ToLower() == ResourceStrings.Get(-1266337691))
        {
            displayValue = referenceValue.ToLower() == ResourceStrings.Get(-1266337402) ? ResourceStrings.Get(-1266337138) : ResourceStrings.Get(-1266337703);
        }

        string triggerText = string.Format(ResourceStrings.Get(-1266331608), ConfigKeys.TriggerKey, address, typeName.ToUpper(), displayValue);
        string intervalText = string.Format(ResourceStrings.Get(-1266331626), ConfigKeys.IntervalKey, interval);
        string modeText = string.Format(ResourceStrings.Get(-1266331626), ConfigKeys.TriggerModeKey, (int)mode);

        // Mode and name are set on the current object before it is replaced, so the copies made
        // below carry them.
        GetTrigger().SetMode(mode);
        GetTrigger().SetName(typeName);

        // Each of the four handled modes wraps the current trigger's value, last value, cell,
        // name, tag and acknowledge settings in a new object of the type for that mode. Any other
        // mode keeps the existing object.
        PlcSubscription current = GetTrigger();
        if (mode == PlcSubscription.Mode.OnChange)
        {
            SetTrigger(new PlcValueChangeMonitor(current.GetValue(), current.GetLastValue(), current.GetCell(), current.GetName(), current.GetTag(), current.GetAcknowledgeFlag(), current.GetAcknowledgeMode()));
        }
        else if (mode == PlcSubscription.Mode.Condition)
        {
            SetTrigger(new ConditionTrigger(current.GetValue(), current.GetLastValue(), current.GetCell(), current.GetName(), current.GetTag(), current.GetAcknowledgeFlag(), current.GetAcknowledgeMode()));
        }
        else if (mode == PlcSubscription.Mode.Edge)
        {
            SetTrigger(new EdgeTrigger(current.GetValue(), current.GetLastValue(), current.GetCell(), current.GetName(), current.GetTag(), current.GetAcknowledgeFlag(), current.GetAcknowledgeMode()));
        }
        else if (mode == PlcSubscription.Mode.Interval)
        {
            SetTrigger(new IntervalMonitor(current.GetValue(), current.GetLastValue(), current.GetCell(), current.GetName(), current.GetTag(), current.GetAcknowledgeFlag(), current.GetAcknowledgeMode()));
        }
        // The interval is set after the replacement so that it lands on the object now held.
        GetTrigger().SetInterval(interval);

        Exception error = null;
        try
        {
            if (!string.IsNullOrWhiteSpace(address))
            {
                // The factory reports problems through the out parameter rather than only by
                // throwing, so both paths are checked below.
                IPlcValue value = PlcValueFactory.CreateValue(address, typeName, string.Empty, ResourceStrings.Get(-1266331636), out error);
                if (value == null)
                {
                    // With no new value, the trigger keeps its previous value. The trigger text
                    // and the stored settings address are rebuilt from it, and the settings are
                    // marked active.
                    GetTrigger().SetValue(GetTrigger().GetValue());
                    triggerText = string.Format(ResourceStrings.Get(-1266331608), ConfigKeys.TriggerKey, GetTrigger().GetValue().Type.Address, typeName.ToUpper(), displayValue);
                    GetSettings().PlcTriggerAddress = GetTrigger().GetValue().Type.Address.ToString();
                    GetSettings().SetActive(true);
                }
                else
                {
                    GetTrigger().SetValue(value);
                    GetSettings().SetActive(false);
                }
            }
        }
        catch (Exception e)
        {
            // A failure here ends the method after the trigger object may already have been
            // replaced and given its mode and interval. The bindings and the active list are then
            // left as they were.
            ExportController.GetInstance().ShowMessage(ResourceStrings.Get(-1266331402) + e.Message, true, false, false);
            return;
        }
        if (error != null)
        {
            ExportController.GetInstance().ShowMessage(ResourceStrings.Get(-1266331402) + error.Message, true, false, false);
            return;
        }

        // Existing bindings are found by group; the first binding of each group wins.
        GetTrigger().SetTrigger(GetVariableBindings().Where(DelegateCache.TriggerVariableFilter ?? (DelegateCache.TriggerVariableFilter = DelegateCache.Instance.MatchTriggerVariable)).FirstOrDefault());
        GetTrigger().SetIntervalBinding(GetVariableBindings().Where(DelegateCache.IntervalVariableFilter ?? (DelegateCache.IntervalVariableFilter = DelegateCache.Instance.MatchIntervalVariable)).FirstOrDefault());
        GetTrigger().SetModeBinding(GetVariableBindings().Where(DelegateCache.ModeVariableFilter ?? (DelegateCache.ModeVariableFilter = DelegateCache.Instance.MatchModeVariable)).FirstOrDefault());
        GetTrigger().SetAcknowledgeBinding(GetVariableBindings().Where(DelegateCache.AcknowledgeVariableFilter ?? (DelegateCache.AcknowledgeVariableFilter = DelegateCache.Instance.MatchAcknowledgeVariable)).FirstOrDefault());

        // Each missing binding is created with this sheet's name, given the next free row of this
        // sheet and appended to the list.
        if (GetTrigger().GetTrigger() == null)
        {
            GetTrigger().SetTrigger(new CellBinding(SheetName(), ConfigKeys.TriggerKey));
            AttachSheetToVariable(GetWorkbook(), SheetName(), GetTrigger().GetTrigger());
            GetVariableBindings().Add(GetTrigger().GetTrigger());
        }
        if (GetTrigger().GetIntervalBinding() == null)
        {
            GetTrigger().SetIntervalBinding(new CellBinding(SheetName(), ConfigKeys.IntervalKey));
            AttachSheetToVariable(GetWorkbook(), SheetName(), GetTrigger().GetIntervalBinding());
            GetVariableBindings().Add(GetTrigger().GetIntervalBinding());
        }
        if (GetTrigger().GetModeBinding() == null)
        {
            GetTrigger().SetModeBinding(new CellBinding(SheetName(), ConfigKeys.TriggerModeKey));
            AttachSheetToVariable(GetWorkbook(), SheetName(), GetTrigger().GetModeBinding());
            GetVariableBindings().Add(GetTrigger().GetModeBinding());
        }

        // UpdateBinding also decides per text whether the binding is flagged as multiple.
        UpdateBinding(GetTrigger().GetTrigger(), triggerText);
        UpdateBinding(GetTrigger().GetIntervalBinding(), intervalText);
        UpdateBinding(GetTrigger().GetModeBinding(), modeText);

        // The workbook's active list holds at most one subscription per sheet name. An existing
        // entry for this sheet is replaced, while a new one is added only when its mode is not
        // Inactive.
        if (GetWorkbook().GetActiveRegions() != null)
        {
            PlcSubscription existing = GetWorkbook().GetActiveRegions().Where(IsOwnSubscription).FirstOrDefault();
            if (existing == null)
            {
                if (GetTrigger().GetMode() != PlcSubscription.Mode.Inactive)
                {
                    GetWorkbook().GetActiveRegions().Add(GetTrigger());
                }
            }
            else
            {
                GetWorkbook().GetActiveRegions().Remove(existing);
                GetWorkbook().GetActiveRegions().Add(GetTrigger());
            }
        }
        else
        {
            GetWorkbook().GetActiveRegions().Clear();
            GetWorkbook().GetActiveRegions().Add(GetTrigger());
        }
        // Validation runs last, after the value, bindings and registration are in place.
        GetTrigger().Validate();
    }

    /// <summary>
    /// Each tuple holds a value, a string and the target cell, and is written first. Every cell
    /// without a PLC value is then written with nulls. It returns true whenever it completes;
    /// exceptions propagate.
    /// </summary>
    public bool ApplyTupleUpdates(List<Tuple<object, string /* cellAddr */, CellCandidate>> updates)
    {
        updates.ForEach(DelegateCache.TupleAction ?? (DelegateCache.TupleAction = DelegateCache.Instance.ApplyTuple));
        foreach (CellCandidate xlsCell in GetCells().Where(DelegateCache.CellWithoutValueFilter ?? (DelegateCache.CellWithoutValueFilter = DelegateCache.Instance.MatchCellWithoutValue)))
        {
            xlsCell.WriteValueToCell(null, null);
        }
        return true;
    }

    public void SetWorkbookDirtyLocked()
    {
        // The check and set run under the manager's shared lock, the same one
        // RefreshRegionBindings uses for this flag.
        lock (ExportManager.syncLock)
        {
            if (!GetWorkbook().GetKeepSourceFormat())
            {
                GetWorkbook().SetKeepSourceFormat(true);
            }
        }
    }

    /// <summary>
    /// The output sheet must be set before the loop, because WriteCell writes through
    /// _workbookSheet. Each cell with a command type gets an empty string.
    /// </summary>
    public void ClearCellValues(HSSFWorkbook workbook)
    {
        _workbookSheet = workbook.GetSheet(GetSheet().SheetName) as HSSFSheet;
        foreach (CellCandidate cell in GetCells().Where(DelegateCache.CellValueFilter ?? (DelegateCache.CellValueFilter = DelegateCache.Instance.MatchCellValue)))
        {
            WriteCell(cell).SetCellValue(string.Empty);
        }
    }

    /// <summary>
    /// Copies the style of the output cell at each candidate's start position back into the
    /// candidate. Missing rows are skipped, and an exception on one cell is written to the console
    /// without stopping the loop.
    /// </summary>
    public void ApplyCellStyles(HSSFWorkbook workbook)
    {
        if (GetCells() != null)
        {
            _workbookSheet = workbook.GetSheet(GetSheet().SheetName) as HSSFSheet;
            if (_workbookSheet == null)
            {
                // If the output workbook has no sheet of this name, the user is told and no styles
                // are copied.
                CenteredMessageBox.ShowMessage(ResourceStrings.Get(-1266331426) + _sheet.SheetName + ResourceStrings.Get(-1266331443));
                return;
            }
            foreach (CellCandidate xlsCell in GetCells())
            {
                IRow row = GetWorkbookSheet().GetRow(xlsCell.GetStartRow());
                if (row == null)
                {
                    continue;
                }
                try
                {
                    ICell cell = row.GetCell(xlsCell.GetStartColumn());
                    if (cell != null && cell.CellStyle != null)
                    {
                        xlsCell.SetCellStyle((HSSFCellStyle)cell.CellStyle);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Writes to the cell's current position on the output sheet and returns that NPOI cell. The
    /// result is null when the position is outside rows 0 to 65000 or columns 0 to 253.
    /// </summary>
    public ICell WriteCell(CellCandidate cell)
    {
        CellWriteContext context = new CellWriteContext();
        // The context carries the owner, cell and position so that its methods can be passed to
        // Where and ForEach.
        context.Owner = this;
        context.Cell = cell;
        IRow row;
        ICell resultCell = null;

        //Sometimes the wanted Excel file isn't parsed
        if (_exportManager.GetOutputWorkbook() == null)
        {
            // Builds the output workbook when it is missing. ApplyCellStyles then runs on every
            // sheet, which also sets each sheet's _workbookSheet before the write below.
            GetWorkbook().SetOutputWorkbook(_exportManager.BuildExportWorkbook());
            GetWorkbook().GetSheets().ForEach(context.Apply);
        }

        context.Row = context.Cell.GetCurrentRow();
        context.Column = context.Cell.GetCurrentColumn();
        if (context.Row >= 0)
        {
            if (context.Row <= 65000 && context.Column >= 0 && context.Column <= 253)
            {
                row = _workbookSheet.GetRow(context.Row);
                if (row == null)
                {
                    row = _workbookSheet.CreateRow(context.Row);
                }
                else
                {
                    row = _workbookSheet.GetRow(context.Row);
                }
                // A cell moved down by a row step takes the height of its start row, so repeated
                // blocks keep the template's row heights.
                if (context.Cell.GetRowStep() > 0)
                {
                    short heightOfTable = _workbookSheet.GetRow(context.Cell.GetStartRow()).Height;
                    if (row.Height != heightOfTable)
                    {
                        row.Height = heightOfTable;
                    }
                }

                resultCell = row.GetCell(context.Column);
                if (resultCell == null)
                {
                    // A new cell gets the template cell's cell type, and the style stored on the
                    // candidate is applied whether the cell is new or existing.
                    resultCell = row.CreateCell(context.Column, context.Cell.GetCell().CellType);
                }
                resultCell.CellStyle = context.Cell.GetCellStyle();

                //Detect if MergedCell and create MergedRegionHelper
                if (context.Cell.GetCell().IsMergedCell &&
                    context.Cell.mergedRegion != null &&
                    !context.Cell.mergedRegion.RegionMergedCell.IsInRange(context.Row, context.Column) &&
                    GetDisplayRegions().Where(context.Matches).ToList().Count == 0)
                {
                    //Current merging region
                    CellRangeAddress crMerging = new CellRangeAddress(context.Cell.mergedRegion.RegionMergedCell.FirstRow + context.Cell.GetRowStep(),
                                                context.Cell.mergedRegion.RegionMergedCell.LastRow + context.Cell.GetRowStep(),
                                                context.Cell.mergedRegion.RegionMergedCell.FirstColumn + context.Cell.GetColumnStep(),
                                                context.Cell.mergedRegion.RegionMergedCell.LastColumn + context.Cell.GetColumnStep());

                    //Add region merging
                    _workbookSheet.AddMergedRegion(crMerging);

                    //Add merged regions to list
                    MergedRegionHelper newReg = new MergedRegionHelper(crMerging);
                    // The new region is the template region moved by the cell's row and column
                    // step. For example, template rows 2 to 3 and columns 1 to 2 with row step 5
                    // become rows 7 to 8 and columns 1 to 2. A region is added only for a merged
                    // template cell whose current position lies outside its template region and is
                    // not yet covered by a display region.
                    GetDisplayRegions().Add(newReg);
                    //Set new MergedRegionHelper to all cells
                    IEnumerable<CellCandidate> Cells = GetCells().Where(context.Matches);
                    // mh keeps the helper the cell had before cells sharing that helper are moved
                    // over to the new one.
                    MergedRegionHelper mh = context.Cell.mergedRegion;

                    foreach (CellCandidate item in Cells)
                    {
                        item.mergedRegion = newReg;
                    }
                    //Fill all cells
                    int row1 = context.Cell.mergedRegion.RegionMergedCell.FirstRow;

                    // i and j walk the rows and columns of mh, while row1 and cel walk the target
                    // block from the first row and column of the cell's merged region. Each source
                    // cell's style is copied to the matching target cell.
                    for (int i = mh.RegionMergedCell.FirstRow; i <= mh.RegionMergedCell.LastRow; ++i)
                    {
                        IRow rowOfHSSF = GetWorkbookSheet().GetRow(i);
                        IRow rowOfHSSF1 = GetWorkbookSheet().GetRow(row1);

                        // Target rows and cells are created when missing, so that the whole merged
                        // block carries styles.
                        if (rowOfHSSF1 == null)
                        {
                            GetWorkbookSheet().CreateRow(row1);
                            rowOfHSSF1 = GetWorkbookSheet().GetRow(row1);
                        }
                        int cel = context.Cell.mergedRegion.RegionMergedCell.FirstColumn;
                        for (int j = mh.RegionMergedCell.FirstColumn; j <= mh.RegionMergedCell.LastColumn; ++j)
                        {
                            ICell cellOfMaty = rowOfHSSF1.GetCell(cel);
                            if (cellOfMaty == null)
                            {
                                rowOfHSSF1.CreateCell(cel);
                                cellOfMaty = rowOfHSSF1.GetCell(cel);
                            }
                            ICell cellCopy = rowOfHSSF.GetCell(j);
                            // A missing source cell leaves the target cell's style as it is.
                            if (cellCopy != null)
                            {
                                cellOfMaty.CellStyle = cellCopy.CellStyle;
                            }

                            cel++;
                        }
                        row1++;
                    }
                }
            }
        }

        // Runs whatever the range check above decided. A column step copies the start column's
        // width to the current column.
        if (context.Cell.GetColumnStep() > 0)
        {
            _workbookSheet.SetColumnWidth(context.Cell.GetCurrentColumn(), _workbookSheet.GetColumnWidth(context.Cell.GetStartColumn()));
        }

        return resultCell;
    }

    public override string ToString()
    {
        return SheetName();
    }

    /// <summary>
    /// Finds the sheet with the given name among the manager's sheets and gives the binding that
    /// sheet's next row. With no such sheet, the binding's row is left unchanged.
    /// </summary>
    public static void AttachSheetToVariable(ExportManager exportManager, string sheetName, CellBinding binding)
    {
        SheetNameFilter filter = new SheetNameFilter();
        filter.SheetName = sheetName;
        SheetSync sheet = exportManager.GetSheets().Where(filter.Matches).FirstOrDefault();
        if (sheet != null)
        {
            binding.SetRow(sheet.NextRowIndex());
        }
    }

    /// <summary>
    /// Collects region bindings from every sheet whose description or alias is this sheet's name.
    /// Each region with a non-zero row or column offset then consumes the next collected binding in
    /// order, or a new one is created once they run out.
    /// </summary>
    public void BuildRegionWarnings()
    {
        if (GetRegions() != null && GetRegions().Count > 0)
        {
            int index = 0;
            List<CellBinding> regionVariables = new List<CellBinding>();
            foreach (SheetSync sheet in GetWorkbook().GetSheets())
            {
                regionVariables.AddRange(sheet.GetVariableBindings().Where(IsRegionVariable));
            }

            foreach (MergeRegionEditor editor in GetRegions())
            {
                RegionContext context = new RegionContext();
                context.Region = editor;
                if (context.Region.GetSheet() == null)
                {
                    // A region without an owning sheet is attached to the sheet whose name equals
                    // the region name. It is skipped if there is none.
                    context.Region.SetSheet(GetWorkbook().GetSheets().Where(context.Matches).FirstOrDefault());
                }
                if (context.Region.GetSheet() != null)
                {
                    if (context.Region.GetColumnOffset() != 0 || context.Region.GetRowOffset() != 0)
                    {
                        if (regionVariables.Count >= 1 && regionVariables.Count > index)
                        {
                            CellBinding binding = regionVariables[index];
                            index++;
                            string text = string.Empty;
                            // The second format is used only when the description is this sheet's
                            // name and the alias equals the description; every other binding gets
                            // the first format.
                            if (binding.GetDescription() != SheetName() || binding.GetAlias() != binding.GetDescription())
                            {
                                text = string.Format(ResourceStrings.Get(-1266331489), context.Region.GetSheet().SheetName(), context.Region.GetBounds().FormatRangeAddress(), context.Region.GetBounds().GetRowOffset(), context.Region.GetBounds().GetColumnOffset(), context.Region.GetBounds().GetCountOfReads());
                            }
                            else
                            {
                                text = string.Format(ResourceStrings.Get(-1266331517), context.Region.GetSheet().SheetName(), context.Region.GetBounds().FormatRangeAddress(), context.Region.GetBounds().GetRowOffset(), context.Region.GetBounds().GetColumnOffset(), context.Region.GetBounds().GetCountOfReads());
                            }
                            ConfigureBinding(text, binding.GetDescription(), binding);
                        }
                        else
                        {
                            string text = string.Format(ResourceStrings.Get(-1266331517), context.Region.GetSheet().SheetName(), context.Region.GetBounds().FormatRangeAddress(), context.Region.GetBounds().GetRowOffset(), context.Region.GetBounds().GetColumnOffset(), context.Region.GetBounds().GetCountOfReads());
                            AddRegionVariable(text, context.Region.GetRegionName());
                        }
                    }
                }
            }

            // Collected bindings that no region consumed keep their descriptions but get empty
            // text.
            for (int i = index; i < regionVariables.Count; i++)
            {
                CellBinding unused = regionVariables[i];
                ConfigureBinding(string.Empty, unused.GetDescription(), unused);
            }
        }
    }

    /// <summary>
    /// Finds the binding whose group equals the name, or creates one with the next free row of this
    /// sheet. An error while setting the text is shown with the binding and message instead of
    /// being thrown.
    /// </summary>
    public void SetVariableValue(string name, string value)
    {
        NameFilterState filter = new NameFilterState();
        filter.Name = name;
        CellBinding binding = GetVariableBindings().Where(filter.Matches).FirstOrDefault();
        if (binding == null)
        {
            binding = new CellBinding(SheetName(), filter.Name);
            AttachSheetToVariable(GetWorkbook(), SheetName(), binding);
            GetVariableBindings().Add(binding);
        }
        try
        {
            UpdateBinding(binding, value);
        }
        catch (Exception e)
        {
            ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.Get(-1266329748), binding, e.Message), true, false, false);
        }
    }

    /// <summary>
    /// Sortieren von Tabellennamen
    /// </summary>
    /// <param name="other">Das zu vergleichende Tabellenblatt</param>
    /// <returns>Positive oder negative Zahl</returns>
    public int CompareTo(SheetSync other)
    {
        // Orders sheets by name using string.CompareTo, which is culture-sensitive.
        return this.SheetName().CompareTo(other.SheetName());
    }

    #endregion

    #region private Methoden

    /// <summary>
    /// Scans rows 0 to LastRowNum and cells 0 to LastCellNum inclusive. NPOI's LastCellNum is one
    /// past the last cell, so the final GetCell yields null and is skipped, as are missing rows and
    /// blank cells.
    /// </summary>
    private void LoadCells()
    {
        SetCells(new List<CellCandidate>());

        //Create a list of current sheet
        for (int intRows = 0; intRows <= GetSheet().LastRowNum; intRows++)
        {
            IRow currRow = GetSheet().GetRow(intRows);
            if (currRow == null)
            {
                continue;
            }

            for (int intCells = 0; intCells <= currRow.LastCellNum; intCells++)
            {
                ICell cell = currRow.GetCell(intCells);
                if (cell == null || cell.CellType == CellType.Blank)
                {
                    continue;
                }
                GetCells().Add(new CellCandidate(this, cell));
            }
        }
    }

    /// <summary>
    /// When the trigger already has an acknowledge binding, its text is rewritten from the settings
    /// and the flag is replaced only if the address changed. Otherwise a stored address creates a
    /// new acknowledge setup bound to a candidate without a cell.
    /// </summary>
    private void ApplyAcknowledgeSettings()
    {
        try
        {
            if (_trigger != null && _trigger.GetAcknowledgeBinding() != null)
            {
                UpdateBinding(_trigger.GetAcknowledgeBinding(), string.Format(ResourceStrings.Get(-1266331567), GetSettings().PlcAcknowledgeAddress, (int)GetSettings().PlcAcknowledgeValue));
                if (_trigger.GetAcknowledgeFlag().Type.Address != (PlcAddress)GetSettings().PlcAcknowledgeAddress)
                {
                    _trigger.SetAcknowledgeFlag(new PlcBoolean((PlcAddress)GetSettings().PlcAcknowledgeAddress));
                }
                _trigger.SetAcknowledgeMode(GetSettings().PlcAcknowledgeValue);
            }
            else if (!string.IsNullOrWhiteSpace(GetSettings().PlcAcknowledgeAddress))
            {
                ConfigureAcknowledge(new CellCandidate(this, (ICell)null), GetSettings().PlcAcknowledgeAddress, (int)GetSettings().PlcAcknowledgeValue);
            }
        }
        catch (Exception e)
        {
            // Errors are shown to the user and not rethrown, so ApplyTriggerSettings still
            // completes.
            ExportController.GetInstance().ShowMessage(ResourceStrings.Get(-1266331581) + e.Message, true, false, false);
        }
    }

    /// <summary>
    /// Reuses the existing list object when there is one. Entries with an empty region text are
    /// skipped, and only regions that pass Validate are kept before they are applied and the cells
    /// sorted.
    /// </summary>
    private void LoadRegions()
    {
        if (GetRegions() == null)
        {
            SetRegions(new List<MergeRegionEditor>());
        }
        else
        {
            GetRegions().Clear();
        }

        foreach (ExcelAppendOptions item in GetSettings().PropertyRegions)
        {
            if (string.IsNullOrEmpty(item.Region)) { continue; }
            MergeRegionEditor region = new MergeRegionEditor(this, item);
            if (region.Validate())
            {
                GetRegions().Add(region);
            }
        }
        ApplyRegionsAndSort();
    }

    /// <summary>
    /// Matches the name case-insensitively against the enum names of the fixed list of 15 type
    /// codes. For example "dint" gives DInt, and any name not in the list gives Empty.
    /// </summary>
    private PlcTypeCode ParseTypeCode(string typeName)
    {
        typeName = typeName.ToLower();
        PlcTypeCode[] knownTypes =
        {
            PlcTypeCode.Bool, PlcTypeCode.Byte, PlcTypeCode.Char, PlcTypeCode.Date, PlcTypeCode.DateTime,
            PlcTypeCode.DInt, PlcTypeCode.Double, PlcTypeCode.DWord, PlcTypeCode.Int, PlcTypeCode.Real,
            PlcTypeCode.S5Time, PlcTypeCode.String, PlcTypeCode.Time, PlcTypeCode.TimeOfDay, PlcTypeCode.Word
        };
        foreach (PlcTypeCode typeCode in knownTypes)
        {
            if (typeName == typeCode.ToString().ToLower())
            {
                return typeCode;
            }
        }
        return PlcTypeCode.Empty;
    }

    /// <summary>
    /// Moves each cell's current position back to its template position before regions shift them
    /// again.
    /// </summary>
    private void ResetCellPositions()
    {
        //First initialize all cell elements
        foreach (CellCandidate celle in GetCells())
        {
            celle.SetCurrentColumn(celle.GetStartColumn());
            celle.SetCurrentRow(celle.GetStartRow());
        }
    }

    /// <summary>
    /// The multiple flag is cleared in three cases: the text is blank once one resource string is
    /// removed, an interval binding carries one particular resource text, or a mode binding's alias
    /// is the default sheet name while the workbook has more than one sheet.
    /// </summary>
    private void UpdateBinding(CellBinding binding, string value)
    {
        bool isMultiple = true;
        if (string.IsNullOrWhiteSpace(value.Replace(ResourceStrings.Get(-1266337735), string.Empty)) ||
            (binding.GetGroup() == ConfigKeys.IntervalKey && value == ResourceStrings.Get(-1266331480) ||
             binding.GetGroup() == ConfigKeys.TriggerModeKey && binding.GetAlias() == defaultSheetName && GetWorkbook().GetSheets().Count > 1))
        {
            isMultiple = false;
        }
        binding.SetRawName(value);
        binding.SetMultiple(isMultiple);
    }

    /// <summary>
    /// Uses the same PLC-value filter as BuildVariables, so the cache and the saved variables cover
    /// the same cells.
    /// </summary>
    private void RebuildFilteredCells()
    {
        SetFilteredCells(GetCells().Where(DelegateCache.CellFilter ?? (DelegateCache.CellFilter = DelegateCache.Instance.MatchCell)).ToList());
    }

    /// <summary>
    /// From an unplaced cursor it moves to the row after the template's last row; otherwise it adds
    /// one. If that first row would exceed 65000, it uses the highest current row of any cell plus
    /// one. For example, 120 gives 121, and with no cell above row 0 it gives 1.
    /// </summary>
    private void AdvanceRowCursor()
    {
        if (_rowCursor <= 0)
        {
            _rowCursor = GetSheet().LastRowNum + 1;
            if (_rowCursor > 65000)
            {
                SetRowCursor(0);
                //Find last row with a cell
                foreach (CellCandidate item in GetCells())
                {
                    if (item.GetCurrentRow() > _rowCursor)
                    {
                        SetRowCursor(item.GetCurrentRow());
                    }
                }
                _rowCursor++;
            }
        }
        else
        {
            _rowCursor++;
        }
    }

    /// <summary>
    /// Only the first call may reuse an existing region-group binding, and only if that binding's
    /// normalized name is blank. Every other call creates a binding named after the region and
    /// placed on the next row of the sheet with that name.
    /// </summary>
    private void AddRegionVariable(string value, string regionName)
    {
        CellBinding binding;
        if (_firstRegionVariable)
        {
            binding = GetVariableBindings().Where(DelegateCache.RegionVariableFilter ?? (DelegateCache.RegionVariableFilter = DelegateCache.Instance.MatchRegionVariable)).FirstOrDefault();
            if (binding == null || !string.IsNullOrWhiteSpace(binding.GetNormalizedName()))
            {
                binding = new CellBinding(regionName, ConfigKeys.RegionKey);
                AttachSheetToVariable(GetWorkbook(), regionName, binding);
            }
            _firstRegionVariable = false;
        }
        else
        {
            binding = new CellBinding(regionName, ConfigKeys.RegionKey);
            AttachSheetToVariable(GetWorkbook(), regionName, binding);
        }
        ConfigureBinding(value, regionName, binding);
        GetVariableBindings().Add(binding);
    }

    /// <summary>
    /// Sets text and description and always flags the binding as multiple, unlike UpdateBinding.
    /// </summary>
    private static void ConfigureBinding(string value, string description, CellBinding binding)
    {
        binding.SetRawName(value);
        binding.SetDescription(description);
        binding.SetMultiple(true);
    }

    /// <summary>
    /// Subscriptions are tied to sheets through their tag's sheet name.
    /// </summary>
    private bool IsOwnSubscription(PlcSubscription subscription)
    {
        return subscription.GetTag().SheetName() == SheetName();
    }

    /// <summary>
    /// A binding belongs to this sheet's regions when its description or alias is this sheet's name
    /// and its group is the region key.
    /// </summary>
    private bool IsRegionVariable(CellBinding binding)
    {
        if (binding.GetDescription() == SheetName() || binding.GetAlias() == SheetName())
        {
            return binding.GetGroup() == ConfigKeys.RegionKey;
        }
        return false;
    }

    #endregion

    #region Hilfsklassen

    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Delegates cached on first use: each call site stores the Instance method here the first
        /// time it runs and reuses it afterwards.
        /// </summary>
        public static Func<CellCandidate, bool> CellFilter;
        public static Func<CellCandidate, int> CellRowKey;
        public static Func<CellCandidate, int> CellColumnKey;
        public static Func<CellBinding, bool> TriggerVariableFilter;
        public static Func<CellBinding, bool> IntervalVariableFilter;
        public static Func<CellBinding, bool> ModeVariableFilter;
        public static Func<CellBinding, bool> AcknowledgeVariableFilter;
        public static Action<Tuple<object, string, CellCandidate>> TupleAction;
        public static Func<CellCandidate, bool> CellWithoutValueFilter;
        public static Func<CellCandidate, bool> CellValueFilter;
        public static Func<CellBinding, bool> RegionVariableFilter;
        /// <summary>
        /// Single shared instance whose methods the cached delegates point to.
        /// </summary>
        public static readonly DelegateCache Instance = new DelegateCache();

        public bool MatchAcknowledgeVariable(CellBinding binding)
        {
            return binding.GetGroup() == ConfigKeys.AcknowledgeKey;
        }

        public bool MatchTriggerVariable(CellBinding binding)
        {
            return binding.GetGroup() == ConfigKeys.TriggerKey;
        }

        public bool MatchIntervalVariable(CellBinding binding)
        {
            return binding.GetGroup() == ConfigKeys.IntervalKey;
        }

        public bool MatchModeVariable(CellBinding binding)
        {
            return binding.GetGroup() == ConfigKeys.TriggerModeKey;
        }

        public bool MatchRegionVariable(CellBinding binding)
        {
            return binding.GetGroup() == ConfigKeys.RegionKey;
        }

        /// <summary>
        /// Cells that read a PLC value.
        /// </summary>
        public bool MatchCell(CellCandidate cell)
        {
            return cell.GetPlcValue() != null;
        }

        /// <summary>
        /// Cells without a PLC value: timestamps, template content and formulas.
        /// </summary>
        public bool MatchCellWithoutValue(CellCandidate cell)
        {
            return cell.GetPlcValue() == null;
        }

        /// <summary>
        /// Directive and value cells, whose template text is blanked in the output.
        /// </summary>
        public bool MatchCellValue(CellCandidate cell)
        {
            return !string.IsNullOrEmpty(cell.GetCommandType());
        }

        public int GetCellRow(CellCandidate cell)
        {
            return cell.GetStartRow();
        }

        public int GetCellColumn(CellCandidate cell)
        {
            return cell.GetStartColumn();
        }

        public void ApplyTuple(Tuple<object, string, CellCandidate> update)
        {
            // Item1 is the value, Item2 the string and Item3 the target cell.
            update.Item3.WriteValueToCell(update.Item1, update.Item2);
        }
    }

    private sealed partial class NameFilterState
    {
        /// <summary>
        /// Captures the group name so Matches can be passed to Where.
        /// </summary>
        public string Name;

        public bool Matches(CellBinding binding)
        {
            return binding.GetGroup() == Name;
        }
    }

    private sealed partial class RegionHolder
    {
        public MergedRegionHelper Region;

        public bool Matches(CellCandidate cell)
        {
            // Tests the template cell's row and column, not the shifted current position;
            // candidates without a template cell never match.
            return cell.GetCell() != null && Region.RegionMergedCell.IsInRange(cell.GetCell().RowIndex, cell.GetCell().ColumnIndex);
        }
    }

    private sealed partial class CellWriteContext
    {
        public SheetSync Owner;
        public int Row;
        public int Column;
        public CellCandidate Cell;

        /// <summary>
        /// Tests whether the region covers the current write position set in WriteCell.
        /// </summary>
        public bool Matches(MergedRegionHelper region)
        {
            return region.RegionMergedCell.IsInRange(Row, Column);
        }

        public bool Matches(CellCandidate cell)
        {
            // Selects candidates that share the current cell's merged-region helper, compared with
            // ==.
            return cell.mergedRegion == Cell.mergedRegion;
        }

        public void Apply(SheetSync sheet)
        {
            // Every sheet is styled from the manager's output workbook, whichever sheet the
            // context belongs to.
            sheet.ApplyCellStyles(Owner.GetWorkbook().GetOutputWorkbook());
        }
    }

    private sealed partial class AddressHolder
    {
        public string Address;

        public bool Matches(CellBinding binding)
        {
            // Captures the address so that bindings can be matched by group.
            return binding.GetGroup() == Address;
        }
    }

    private sealed partial class SheetNameFilter
    {
        public string SheetName;

        public bool Matches(SheetSync sheet)
        {
            // Sheet names are compared exactly, with string ==.
            return sheet.SheetName() == SheetName;
        }
    }

    private sealed partial class RegionContext
    {
        public MergeRegionEditor Region;

        public bool Matches(SheetSync sheet)
        {
            // Finds the sheet named like the region, which BuildRegionWarnings uses to give an
            // unowned region its sheet.
            return sheet.SheetName() == Region.GetRegionName();
        }
    }

    /// <summary>
    /// Backup keeps the sheet's merged regions, Restore puts them back onto the cells.
    /// </summary>
    public enum MergeMode
    {
        /// <summary>
        /// Backup copies the display regions into the merged list; Restore rebuilds the display
        /// list from it and repoints the cells.
        /// </summary>
        Backup = 0,
        Restore
    }

    #endregion
}
