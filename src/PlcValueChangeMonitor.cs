/*
 * Marks a PLC value subscription active whenever its value differs from the value seen at the
 * previous check. Each tick runs the base tick first; then, only when ConsumeExpired returns true,
 * it compares the current value with the stored one, sets the active flag, and stores the current
 * value for the next check.
 */
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;
using System;
using System.Runtime.CompilerServices;

internal sealed class PlcValueChangeMonitor : PlcSubscription {
    private object lastValue;

    /// <summary>
    /// Chains to the cell constructor, so the OnChange mode is set before the interval.
    /// </summary>
    public PlcValueChangeMonitor(IPlcValue value, object state, ICell cell, string name, SheetSync sheetSync, int interval, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode) : this(value, state, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
    {
        this.SetInterval(interval);
    }

    public PlcValueChangeMonitor(IPlcValue value, object state, ICell cell, string name, SheetSync sheetSync, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode) : base(value, state, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
    {
        this.SetMode(PlcSubscription.Mode.OnChange);
    }

    public PlcValueChangeMonitor(IPlcValue value, object state, string name, SheetSync sheetSync, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode) : base(value, state, name, sheetSync, acknowledgeFlag, acknowledgeMode)
    {
        this.SetMode(PlcSubscription.Mode.OnChange);
    }

    internal override void OnTick()
    {
        base.OnTick();
        if (this.ConsumeExpired())
        {
            // On the first check lastValue is null, so any non-null value counts as a change.
            if (object.Equals(this.lastValue, this.GetValue().Value))
            {
                this.SetActive(false);
            }
            else
            {
                this.SetActive(true);
            }
            this.lastValue = this.GetValue().Value;
        }
        // Runs on every tick, whether or not a comparison took place.
        this.LogStatus();
    }
}
