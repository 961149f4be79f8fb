/*
 * Holds the cell values found in one sheet and presents them to a property grid. AddItem and
 * RemoveItem change the list, and each change first passes OnValidate, which raises the validation
 * event to its subscribers. The custom type descriptor turns each list position into its own
 * property, so the grid shows one row per item.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// collection of the values found in a sheet
/// </summary>
internal sealed class ValueCollection : System.Collections.CollectionBase, ICustomTypeDescriptor
{
    /// <summary>
    /// Delegate chain behind AddValidated and RemoveValidated. It is null while nobody is
    /// subscribed.
    /// </summary>
    private EventHandler CollectionOnValidate;
    public void AddValidated(EventHandler e)
    {
        EventHandler snapshot;
        EventHandler comparand = this.CollectionOnValidate;
        // Lock-free subscribe: combine the handler with the snapshot. CompareExchange stores the
        // result only if the field still equals that snapshot; otherwise the loop retries with the
        // newer value, so two threads subscribing at once never drop each other's handler.
        do
        {
            snapshot = comparand;
            EventHandler combined = (EventHandler)Delegate.Combine(snapshot, e);
            comparand = Interlocked.CompareExchange<EventHandler>(ref this.CollectionOnValidate, combined, snapshot);
        }
        while (comparand != snapshot);
    }

    public void RemoveValidated(EventHandler e)
    {
        EventHandler snapshot;
        EventHandler comparand = this.CollectionOnValidate;
        // Same retry loop as AddValidated, but with Delegate.Remove. Removing a handler that was
        // never added leaves the chain unchanged.
        do
        {
            snapshot = comparand;
            EventHandler remaining = (EventHandler)Delegate.Remove(snapshot, e);
            comparand = Interlocked.CompareExchange<EventHandler>(ref this.CollectionOnValidate, remaining, snapshot);
        }
        while (comparand != snapshot);
    }

    protected override void OnValidate(object e)
    {
        // CollectionBase calls this before an item is added, inserted, removed or replaced. The
        // base check throws on a null item, so the event fires only for non-null items, and it
        // fires before the list actually changes.
        base.OnValidate(e);
        if (CollectionOnValidate != null)
        {
            CollectionOnValidate(this, new EventArgs());
        }
    }

    /// <summary>
    /// method that adds an item to the collection
    /// </summary>
    public void AddItem(CellCandidate e)
    {
        this.List.Add(e);
    }

    /// <summary>
    /// method that removes an item from the collection
    /// </summary>
    public void RemoveItem(CellCandidate e)
    {
        this.List.Remove(e);
    }

    /// <summary>
    /// gets an item at an index of the collection
    /// </summary>
    [IndexerName("Item")]
    public CellCandidate this[int e]
    {
        get
        {
            // A negative index yields null instead of throwing. An index at or past Count still
            // throws from the underlying list.
            if ((e >= 0))
            {
                return (CellCandidate)this.List[e];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// TypeDescriptor implementation 
    /// </summary>
    public string GetClassName()
    {
        return TypeDescriptor.GetClassName(this, true);
    }

    public AttributeCollection GetAttributes()
    {
        return TypeDescriptor.GetAttributes(this, true);
    }

    public string GetComponentName()
    {
        return TypeDescriptor.GetComponentName(this, true);
    }

    public TypeConverter GetConverter()
    {
        return TypeDescriptor.GetConverter(this, true);
    }

    public EventDescriptor GetDefaultEvent()
    {
        return TypeDescriptor.GetDefaultEvent(this, true);
    }

    public PropertyDescriptor GetDefaultProperty()
    {
        return TypeDescriptor.GetDefaultProperty(this, true);
    }

    public object GetEditor(Type e)
    {
        return TypeDescriptor.GetEditor(this, e, true);
    }

    public EventDescriptorCollection GetEvents(Attribute[] e)
    {
        return TypeDescriptor.GetEvents(this, e, true);
    }

    public EventDescriptorCollection GetEvents()
    {
        return TypeDescriptor.GetEvents(this, true);
    }

    public object GetPropertyOwner(PropertyDescriptor e)
    {
        // Every item descriptor reads through this collection, so the collection owns all of them.
        return this;
    }

    public PropertyDescriptorCollection GetProperties(Attribute[] e)
    {
        // The attribute filter is ignored, and the same per-item list is returned.
        return this.GetProperties();
    }

    public PropertyDescriptorCollection GetProperties()
    {
        PropertyDescriptorCollection objPDC = new PropertyDescriptorCollection(null);
        // The list is rebuilt on each call, so the grid sees the current count; three items give
        // descriptors for indexes 0, 1 and 2.
        for (int i = 0; (i < this.List.Count); i++)
        {
            ItemPropertyDescriptor pd = new ItemPropertyDescriptor(this, i);
            objPDC.Add(pd);
        }
        return objPDC;
    }
}
