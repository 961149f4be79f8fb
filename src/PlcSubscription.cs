using System;
using System.Collections.Generic;
using Lorvirix;
using Lorvirix.ComponentModel;
using NPOI.SS.UserModel;
using IPS7Lnk.Advanced;


internal class PlcSubscription : IEquatable<PlcSubscription>
{
    internal static ExportController Logger;

    public bool enabled = true;

    int interval;
    int remaining;
    bool expired;

    IPlcValue value;
    object lastValue;
    SheetSync tag;
    ICell cell;
    PlcSubscription.Mode mode;
    string name;
    bool active;

    public static List<ICell> PendingCells = new List<ICell>();

    CellBinding trigger;
    CellBinding intervalBinding;
    CellBinding modeBinding;
    CellBinding acknowledgeBinding;

    bool hasAcknowledge;
    PlcBoolean acknowledgeFlag;
    AcknowledgeMode acknowledgeMode;

    public PlcSubscription(IPlcValue value, object lastValue, ICell cell, string name, SheetSync tag, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode)
    {
        this.value = value;
        this.SetLastValue(lastValue);
        this.tag = tag;
        this.cell = cell;
        this.name = name;
        this.mode = Mode.Inactive;
        this.interval = 0;
        this.remaining = 0;
        this.expired = false;

        this.SetAcknowledgeFlag(acknowledgeFlag);
        this.acknowledgeMode = acknowledgeMode;

        this.hasAcknowledge = ((object)this.acknowledgeFlag != null);
    }

    public PlcSubscription(IPlcValue value, object lastValue, string name, SheetSync tag, PlcBoolean acknowledgeFlag, PlcSubscription.AcknowledgeMode acknowledgeMode)
        : this(value, lastValue, null, name, tag, acknowledgeFlag, acknowledgeMode)
    {
    }

    public bool IsActive()
    {
        return this.active;
    }
    public void SetActive(bool active)
    {
        this.active = active;
    }

    public PlcSubscription.Mode GetMode()
    {
        return this.mode;
    }
    public void SetMode(PlcSubscription.Mode mode)
    {
        this.mode = mode;
    }

    public int GetIntervalTicks()
    {
        return this.interval;
    }
    public void SetInterval(int interval)
    {
        this.interval = interval;
        this.remaining = interval;
        this.expired = false;
    }

    public IPlcValue GetValue()
    {
        return this.value;
    }
    public void SetValue(IPlcValue value)
    {
        this.value = value;
    }

    public object GetLastValue()
    {
        return this.lastValue;
    }
    public void SetLastValue(object lastValue)
    {
        this.lastValue = lastValue;
    }

    public string GetName()
    {
        return this.name;
    }
    public void SetName(string name)
    {
        this.name = name;
    }

    public CellBinding GetTrigger()
    {
        return this.trigger;
    }
    public void SetTrigger(CellBinding trigger)
    {
        this.trigger = trigger;
    }

    public CellBinding GetIntervalBinding()
    {
        return this.intervalBinding;
    }
    public void SetIntervalBinding(CellBinding intervalBinding)
    {
        this.intervalBinding = intervalBinding;
    }

    public CellBinding GetModeBinding()
    {
        return this.modeBinding;
    }
    public void SetModeBinding(CellBinding modeBinding)
    {
        this.modeBinding = modeBinding;
    }

    public CellBinding GetAcknowledgeBinding()
    {
        return this.acknowledgeBinding;
    }
    public void SetAcknowledgeBinding(CellBinding acknowledgeBinding)
    {
        this.acknowledgeBinding = acknowledgeBinding;
    }

    public SheetSync GetTag()
    {
        return this.tag;
    }
    public ICell GetCell()
    {
        return this.cell;
    }

    public bool HasAcknowledgeFlag()
    {
        return this.hasAcknowledge;
    }
    public void SetHasAcknowledge(bool hasAcknowledge)
    {
        this.hasAcknowledge = hasAcknowledge;
    }

    public PlcBoolean GetAcknowledgeFlag()
    {
        return this.acknowledgeFlag;
    }
    public void SetAcknowledgeFlag(PlcBoolean acknowledgeFlag)
    {
        this.acknowledgeFlag = acknowledgeFlag;
    }

    public PlcSubscription.AcknowledgeMode GetAcknowledgeMode()
    {
        return this.acknowledgeMode;
    }
    public void SetAcknowledgeMode(PlcSubscription.AcknowledgeMode acknowledgeMode)
    {
        this.acknowledgeMode = acknowledgeMode;
    }

    public int Tick(int elapsed)
    {
        if (this.GetMode() == Mode.Inactive)
        {
            return int.MaxValue;
        }

        if (elapsed > this.interval)
        {
            this.expired = true;
            this.remaining = 0;
        }
        else
        {
            this.remaining = this.remaining - elapsed;
            if (this.remaining <= 0)
            {
                this.expired = true;
                this.remaining = this.remaining + this.interval;

                if (this.remaining < 0)
                {
                    this.remaining = 0;
                }
            }
        }

        return this.remaining;
    }

    public bool Validate()
    {
        bool valid = false;

        if (this.GetMode() != Mode.Inactive)
        {
            if (this.GetIntervalTicks() < 30)
            {
                ExportController.GetInstance().ShowMessage(this.GetTag().SheetName() + ResourceStrings.abp(-1266326700), true, false, false);
            }
            else if (this.GetTag() == null)
            {
                ExportController.GetInstance().ShowMessage(ResourceStrings.abp(-1266326773), true, false, false);
            }
            else if (this.GetValue() == null)
            {
                ExportController.GetInstance().ShowMessage(this.GetTag().SheetName() + ResourceStrings.abp(-1266326545), true, false, false);
            }
            else
            {
                valid = true;
            }
        }
        else
        {
            valid = true;
        }

        return valid;
    }


    public bool Equals(PlcSubscription other)
    {
        if (other == this)
        {
            return true;
        }
        else if (other.GetLastValue().Equals(this.GetLastValue()) == true)
        {
            if (other.GetValue().Type.Address.Equals(this.GetValue().Type.Address) && other.GetIntervalTicks() == this.GetIntervalTicks())
                return other.GetMode() == this.GetMode();
        }
        return false;
    }
    public override bool Equals(object obj)
    {
        if (obj is PlcSubscription)
        {
            return this.Equals((PlcSubscription)obj);
        }
        return false;
    }
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
    public override string ToString()
    {
        return string.Format(ResourceStrings.abp(-1266326584), this.GetValue().Type.Address, this.GetMode(), this.GetTag().SheetName());
    }


    internal void Activate()
    {
        if (this.GetMode() != Mode.Inactive)
        {
            try
            {
                Bootstrap.CheckLicense();
            }
            catch
            {
                Logger.ShowMessage(string.Format(ResourceStrings.abp(-1266326604), this.GetTag().SheetName()), true, false, false);
                return;
            }

            if (Bootstrap.IsLicensed() == false)
            {
                Logger.ShowMessage(string.Format(ResourceStrings.abp(-1266326604), this.GetTag().SheetName()), true, false, false);
                return;
            }

            Logger.ShowMessage(string.Format(ResourceStrings.abp(-1266326932), this.GetTag().SheetName()), false, false, false);
            Logger.SetViewEnabled(true);
        }
    }
    public void ClearState()
    {
    }

    internal bool ConsumeExpired()
    {
        var wasExpired = this.expired;
        this.expired = false;
        return wasExpired;
    }
    internal virtual void OnTick()
    {
    }

    public void LogStatus()
    {
        ExportController.GetInstance().ShowMessage(string.Format(ResourceStrings.abp(-1266326970), this.GetTag().SheetName(), this.IsActive()), false, true, false);
    }

    public enum AcknowledgeMode
    {
        [EnumMemberName("Inactive")]
        Inactive = -1,
        [EnumMemberName("false")]
        False = 0,
        [EnumMemberName("true")]
        True = 1,
        [EnumMemberName("toggle")]
        Toggle = 2
    }
    public enum Mode
    {
        [EnumMemberName("Inactive")]
        Inactive = -1,
        [EnumMemberName("Interval")]
        Interval = 0,
        [EnumMemberName("On Change")]
        OnChange = 1,
        [EnumMemberName("Condition")]
        Condition = 2,
        [EnumMemberName("Edge")]
        Edge = 3
    }
}
