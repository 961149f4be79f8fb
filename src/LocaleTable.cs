/*
 * Keeps translation groups in a collection keyed by each group's GetKey result, and both
 * CreateBlock overloads build a group from an address and its cells, add it and return it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lorvirix;

internal sealed class LocaleTable : KeyedCollection<string, TranslationGroup>
{
    public TranslationGroup CreateBlock(string plcAddress, IEnumerable<Element> cells)
    {
        TranslationGroup typePlcMapping = new TranslationGroup(plcAddress, cells);
        this.Add(typePlcMapping);
        return typePlcMapping;
    }

    public TranslationGroup CreateBlock(string plcAddress, Element[] cellData)
    {
        TranslationGroup typePlcMapping = new TranslationGroup(plcAddress, cellData);
        this.Add(typePlcMapping);
        return typePlcMapping;
    }

    /// <summary>
    /// KeyedCollection calls this on every add, so a second group with an equal key makes Add throw
    /// instead of replacing the first.
    /// </summary>
    protected override string GetKeyForItem(TranslationGroup item)
    {
        Guard.DenyNull(item, nameof(item));
        return item.GetKey();
    }
}
