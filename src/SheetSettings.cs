/*
 * Holds one sheet's trigger, acknowledgment, variable and region settings as plain properties for
 * a property grid, with the Localized attributes supplying labels, descriptions and categories.
 * The ShouldSerialize and Reset methods follow the grid's naming convention, which matches them to
 * properties by name. The grid uses them to decide whether a value counts as changed and to
 * restore a default. GetActive and SetActive only expose a flag.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using IPS7Lnk.Advanced;
using Lorvirix.S7ToExcel;

/// <summary>
/// sheetconfiguration for grouping the variables for a row
/// </summary>
internal sealed class SheetSettings {

    #region Property ShouldSerialize - Functions

    /// <summary>
    /// Returning false for every property makes the grid treat each value as a default, so none is
    /// shown in bold and designer serialization skips them.
    /// </summary>
    private bool ShouldSerializePlcTriggerAddress() {
        return false;
    }

    private bool ShouldSerializePlcReferenceValue() {
        return false;
    }

    private bool ShouldSerializeTriggerMode() {
        return false;
    }

    private bool ShouldSerializePLCAddressType() {
        return false;
    }

    private bool ShouldSerializeVariablesOfSheet() {
        return false;
    }

    private bool ShouldSerializePropertyRegions() {
        return false;
    }

    private bool ShouldSerializeInterval() {
        return false;
    }

    private bool ShouldSerializePlcAcknowledgeAddress() {
        return false;
    }

    private bool ShouldSerializePlcAcknowledgeValue() {
        return false;
    }

    #endregion

    #region Property Reset - Functions
    /// <summary>
    /// property reset function
    /// </summary>
    private void ResetPlcTriggerAddress() {
        // Follows the Reset naming for this property. The address becomes empty rather than null.
        this.PlcTriggerAddress = string.Empty;
    }

    /// <summary>
    /// property reset function
    /// </summary>
    private void ResetPlcReferenceValue() {
        // Unlike the address, the reference value resets to null.
        this.PlcReferenceValue = null;
    }

    /// <summary>
    /// property reset function
    /// </summary>
    private void ResetTriggerMode() {
        this.TriggerMode = PlcSubscription.Mode.Inactive;
    }

    /// <summary>
    /// property reset function
    /// </summary>
    private void ResetPLCAddressType() {
        this.PLCAddressType = PlcTypeCode.Bool;
    }

    /// <summary>
    /// property rest function
    /// </summary>
    private void ResetVariablesOfSheet() {
        // Replaces the collection with a new empty instance. Anyone still holding the old
        // ValueCollection, including handlers subscribed to its validation event, keeps the old
        // object.
        this.VariablesOfSheet = new ValueCollection();
    }

    /// <summary>
    /// property reset function
    /// </summary>
    private void ResetPropertyRegions() {
        this.PropertyRegions = new RegionDisplayCollection();
    }

    private void ResetInterval() {
        // Ten thousand milliseconds, that is, ten seconds between checks.
        this.Interval = 10000;
    }

    #endregion

    #region Fields and Properties

    /// <summary>
    /// Nothing in this class gives these fields starting values. Until a setter or a Reset method
    /// runs, the strings and collections are null, the enums hold their zero value and Interval is
    /// 0.
    /// </summary>
    private string _PlcTriggerAddress; //string representation of a plc address
    private string _PlcReferenceValue; //trigger value of the Address
    private PlcTypeCode _PLCAddressType; //type of the plc address
    private ValueCollection _VariablesOfSheet; //variables of this sheet
    private PlcSubscription.Mode _TriggerMode; //trigger condition
    /// <summary>
    /// Milliseconds, matching the grid label Interval (ms).
    /// </summary>
    private int _Interval;
    /// <summary>
    /// Backing flag for GetActive and SetActive. No other member reads it.
    /// </summary>
    private bool _IsChanged;
    private string _PlcAcknowledgeAddress;
    /// <summary>
    /// Unlike the trigger properties, the acknowledgment pair has no Reset method here.
    /// </summary>
    private PlcSubscription.AcknowledgeMode _PlcAcknowledgeValue;
    private RegionDisplayCollection _PropertyRegions;

    /// <summary>
    /// trigger condition mode from the plc address
    /// </summary>
    [TypeConverter(typeof(PlcSubscription.Mode))]
    [LocalizedDescription("Trigger mode for sheet")]
    [LocalizedDisplayName("Mode")]
    [LocalizedCategory("Trigger")]
    public PlcSubscription.Mode TriggerMode {
        get {
            return this._TriggerMode;
        }
        set {
            this._TriggerMode = value;
        }
    }

    [LocalizedDescription("Interval Trigger: polling time, else interval the trigger conditions will be checked")]
    [LocalizedDisplayName("Interval (ms)")]
    [LocalizedCategory("Trigger")]
    public int Interval {
        get {
            return this._Interval;
        }
        set {
            this._Interval = value;
        }
    }

    /// <summary>
    /// No check in this class requires the address or validates its format.
    /// </summary>
    [LocalizedDisplayName("Address")]
    [LocalizedDescription("The PLC-address from the trigger. Note if you use interval-trigger, please insert also a valid address")]
    [LocalizedCategory("Trigger")]
    public string PlcTriggerAddress {
        get {
            return this._PlcTriggerAddress;
        }
        set {
            this._PlcTriggerAddress = value;
        }
    }

    /// <summary>
    /// type of the plc address
    /// </summary>
    [LocalizedCategory("Trigger")]
    [LocalizedDescription("Select the data type of the plc value.")]
    [TypeConverter(typeof(PlcTypeCode))]
    [LocalizedDisplayName("Data Type")]
    public PlcTypeCode PLCAddressType {
        get {
            return this._PLCAddressType;
        }
        set {
            this._PLCAddressType = value;
        }
    }

    /// <summary>
    /// reference value of the plc address, trigger value
    /// </summary>
    [LocalizedDescription("Reference value is checked at trigger event")]
    [LocalizedDisplayName("Reference value")]
    [LocalizedCategory("Trigger")]
    public string PlcReferenceValue {
        // Stored as text whatever PLCAddressType says. Nothing here parses it against that type.
        get {
            return this._PlcReferenceValue;
        }
        set {
            this._PlcReferenceValue = value;
        }
    }

    [LocalizedCategory("Acknowledgment")]
    [LocalizedDisplayName("Address")]
    [LocalizedDescription("Acknowledge address that is set after the trigger event")]
    public string PlcAcknowledgeAddress {
        get {
            return this._PlcAcknowledgeAddress;
        }
        set {
            this._PlcAcknowledgeAddress = value;
        }
    }

    [LocalizedDescription("Acknowledge value that is set after the trigger event")]
    [LocalizedCategory("Acknowledgment")]
    [LocalizedDisplayName("Value")]
    public PlcSubscription.AcknowledgeMode PlcAcknowledgeValue {
        get {
            return this._PlcAcknowledgeValue;
        }
        set {
            this._PlcAcknowledgeValue = value;
        }
    }

    /// <summary>
    /// found variables of this sheet reading from plc
    /// </summary>
    [TypeConverter(typeof(ExpandableValueConverter))]
    [LocalizedDisplayName("List of variables in sheet")]
    [Editor(typeof(NoEditStyleCollectionEditor), typeof(UITypeEditor))]
    [LocalizedDescription("Information of found plc-values in sheet")]
    [LocalizedCategory("Variables")]
    [ReadOnly(true)]
    public ValueCollection VariablesOfSheet {
        // Marked read-only for the grid, so the user can expand and inspect the found values but
        // cannot assign a new collection. Code replaces it through this setter.
        get {
            return this._VariablesOfSheet;
        }
        set {
            this._VariablesOfSheet = value;
        }
    }

    /// <summary>
    /// RefreshProperties.All makes the grid re-read every property after the regions change, so the
    /// collection converter's summary text stays current.
    /// </summary>
    [LocalizedDescription("Defined regions for appending mode. Count -1 = append unless defined file name changes e.g. Region A2:B5, Row Offset 2, Col Offset 0, Count 10 ")]
    [RefreshProperties(RefreshProperties.All)]
    [Editor(typeof(ParameterCollectionEditor), typeof(UITypeEditor))]
    [LocalizedCategory("Regions")]
    [LocalizedDisplayName("Regions in sheet")]
    [TypeConverter(typeof(RegionCollectionConverter))]
    public RegionDisplayCollection PropertyRegions {
        get {
            return _PropertyRegions;
        }
        set { _PropertyRegions = value; }
    }

    #endregion

    /// <summary>
    /// Returns the flag last passed to SetActive, or false if SetActive was never called.
    /// </summary>
    public bool GetActive() {
        return this._IsChanged;
    }

    public void SetActive(bool e) {
        this._IsChanged = e;
    }
}
