/*
 * A subscription in condition mode: on ticks where ConsumeExpired returns true it is active as long
 * as the read value equals GetLastValue, the reference value. Status is logged on every tick.
 */
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;

internal sealed class ConditionTrigger : PlcSubscription
{
    public ConditionTrigger(IPlcValue value, object referenceValue, ICell cell, string name, SheetSync sheetSync, int interval, PlcBoolean acknowledgeFlag, AcknowledgeMode acknowledgeMode)
        : this(value, referenceValue, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
    {
        this.SetInterval(interval);
    }

    public ConditionTrigger(IPlcValue value, object referenceValue, ICell cell, string name, SheetSync sheetSync, PlcBoolean acknowledgeFlag, AcknowledgeMode acknowledgeMode)
        : base(value, referenceValue, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
    {
        this.SetMode(Mode.Condition);
    }

    internal override void OnTick()
    {
        base.OnTick();
        if (this.ConsumeExpired())
        {
            this.SetActive(object.Equals(this.GetValue().Value, this.GetLastValue()));
        }
        this.LogStatus();
    }
}
