/*
 * Sets up a PlcSubscription in Interval mode. On every tick it sets its active flag from
 * ConsumeExpired and logs its status. The constructor with an interval chains through the
 * constructor with a cell and then applies the interval; the overload without a cell calls a
 * different base constructor.
 */
using IPS7Lnk.Advanced;
using NPOI.SS.UserModel;

internal sealed class IntervalMonitor : PlcSubscription
    {
        #region Construction
        public IntervalMonitor(IPlcValue value, object initialValue, ICell cell, string name, SheetSync sheetSync, int interval, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode)
            : this(value, initialValue, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
        {
            // Runs after the chained constructor has already switched the mode to Interval.
            SetInterval(interval);
        }

        public IntervalMonitor(IPlcValue value, object initialValue, ICell cell, string name, SheetSync sheetSync, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode)
            : base(value, initialValue, cell, name, sheetSync, acknowledgeFlag, acknowledgeMode)
        {
            SetMode(PlcSubscription.Mode.Interval);
        }

        public IntervalMonitor(IPlcValue value, object initialValue, string name, SheetSync sheetSync, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode)
            : base(value, initialValue, name, sheetSync, acknowledgeFlag, acknowledgeMode)
        {
            SetMode(PlcSubscription.Mode.Interval);
        }
        #endregion Construction

        #region Own Methods
        internal override void OnTick()
        {
            // The base tick runs first; only after it returns is the active flag updated and
            // logged.
            base.OnTick();
            SetActive(ConsumeExpired());
            LogStatus();
        }
        #endregion Own Methods
    }
