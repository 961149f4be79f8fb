/*
 * Holds one export's sections, each pairing a SheetSync with its list of (object, string,
 * CellCandidate) entries.
 */
using System;
using System.Collections.Generic;

internal struct ExportRequest
{
    private List<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>> sections;

    /// <summary>
    /// The this() call zero-initializes the struct, which C# requires before a struct constructor
    /// may call an instance method such as SetSections.
    /// </summary>
    public ExportRequest(List<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>> sections) : this()
    {
        SetSections(sections);
    }

    public List<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>> GetSections()
    {
        return sections;
    }

    public void SetSections(List<Tuple<SheetSync, List<Tuple<object, string, CellCandidate>>>> sections)
    {
        this.sections = sections;
    }
}
