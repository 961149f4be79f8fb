/*
 * A subscription in edge mode that lets the base tick run first. Then, on ticks where
 * ConsumeExpired returns true, it sets itself active only if the read value changed since the
 * previous such check and now equals GetLastValue. Status is logged on every tick.
 */
using System;
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;
using System.Diagnostics;

internal sealed class EdgeTrigger : PlcSubscription
{
    private object previousValue;

    public EdgeTrigger(IPlcValue plcAddress, object format, ICell cell, string argumentClass, SheetSync argumentComment, int interlockOffset, PlcBoolean acknowledge, AcknowledgeMode mode)
            : this(plcAddress, format, cell, argumentClass, argumentComment, acknowledge, mode)
    {
        this.SetInterval(interlockOffset);
        this.stopwatch.Start();
    }
    private Stopwatch stopwatch = new Stopwatch();

    public EdgeTrigger(IPlcValue plcAddress, object format, ICell cell, string argumentClass, SheetSync argumentComment, PlcBoolean acknowledge, AcknowledgeMode mode)
            : base(plcAddress, format, cell, argumentClass, argumentComment, acknowledge, mode)
    {
        this.SetMode(Mode.Edge);
    }

    public EdgeTrigger(IPlcValue plcAddress, object format, string formattedCell, SheetSync argumentComment, PlcBoolean acknowledge, AcknowledgeMode mode)
            : base(plcAddress, format, formattedCell, argumentComment, acknowledge, mode)
    {
        this.SetMode(Mode.Edge);
    }

    internal override void OnTick()
    {
        base.OnTick();

        if (this.ConsumeExpired())
        {
            // previousValue starts null, so the first check never activates. For example, a
            // previous value of 0, a current value of 1 and a last value of 1 activates it, and a
            // steady 1 at the next check clears it again.
            if (this.previousValue != null && !object.Equals(this.previousValue, this.GetValue().Value) && object.Equals(this.GetValue().Value, this.GetLastValue()))
            {
                this.SetActive(true);
            }
            else
            {
                this.SetActive(false);
            }
            // Updated only on checks that pass ConsumeExpired, so a change is measured between
            // checks, not between ticks.
            this.previousValue = this.GetValue().Value;
        }

        this.LogStatus();
    }
}
