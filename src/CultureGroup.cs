/*
 * Loads the given translation groups into its own LocaleTable once, after refusing a null
 * sequence, and GetBlocks returns that same live table.
 */
using System.Collections.Generic;
using Lorvirix;

internal sealed class CultureGroup
{
    private LocaleTable blocks;

    public CultureGroup(IEnumerable<TranslationGroup> entities)
    {
        Guard.DenyNull(entities, nameof(entities));
        this.blocks = new LocaleTable();
        CollectionHelper.AddRange(this.blocks, entities);
    }

    public LocaleTable GetBlocks()
    {
        return this.blocks;
    }
}
