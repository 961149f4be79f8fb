using NPOI.SS.UserModel;


internal sealed class PollSettings
{
    int interval;
    int count;
    bool enabled;
    internal PollSettings(int interval, int count, bool enabled)
    {
        this.SetInterval(interval);
        this.SetCount(count);
        this.SetEnabled(enabled);
    }

    internal int GetInterval()
    {
        return this.interval;
    }
    internal void SetInterval(int interval)
    {
        this.interval = interval;
    }

    internal int GetCount()
    {
        return this.count;
    }
    internal void SetCount(int count)
    {
        this.count = count;
    }

    internal bool IsEnabled()
    {
        return this.enabled;
    }
    internal void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }
}
