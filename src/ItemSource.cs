/// <summary>
/// Cursor interfaces: ICursor walks untyped items, ICursor2 adds a typed Current and an Acknowledge
/// step.
/// </summary>
interface IItemSource<T0> : ICellSource
{
    ICursor2<T0> GetEnumerator();
}

interface ICellSource
{
	ICursor GetCursor();
}

interface ICursor
{
	bool MoveNext();
	object Current();
	
	void Reset();
}

interface ICursor2<T0> : ICursor, IMarker
{
    [System.Runtime.CompilerServices.SpecialName]
	T0 Current();
}

interface IMarker
{
    void Acknowledge();
}
