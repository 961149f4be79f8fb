using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Lorvirix;
using Lorvirix.Globalization;
using Lorvirix.S7ToExcel;

internal sealed class LocalizationProvider : ILocalizationProvider
{
    TranslationStore entries;

    public LocalizationProvider(IEnumerable<CultureGroup> groups)
    {
        Guard.DenyNull(groups, ResourceStrings.abp(-1266336920), false);
        entries = new TranslationStore();
        CollectionHelper.AddRange<CultureGroup>(entries, groups);
    }
    public TranslationStore GetEntries()
    {
        return this.entries;
    }

    public string Retrieve(string key, System.Globalization.CultureInfo culture, string fallback)
    {
        Guard.DenyNull(culture, ResourceStrings.abp(-1266336936), false);
        foreach (CultureGroup group in this.entries)
        {
            LocaleTable table = group.GetBlocks();
            if (table.Contains(key) == false)
                continue;

            ParameterGroupCollection elements = table[key].GetEntries();
            foreach (Element element in elements)
            {
                if (element.GetName() == fallback || element.GetId() == fallback)
                {
                    var items = element.GetItems();
                    if (items.Contains(culture))
                    {
                        return items[culture].GetText();
                    }
                }
            }
            foreach (Element element in elements)
            {
                LocalizedItemCollection items = element.GetItems();
                foreach (LocalizedItem item in items)
                {
                    if (ReferenceEquals(item.GetCulture(), culture) == false)
                    {
                        if (item.GetText() == fallback)
                        {
                            if (items.Contains(culture))
                            {
                                return items[culture].GetText();
                            }
                        }
                    }
                }
            }
        }
        return fallback;
    }
}
internal sealed class TranslationGroup
{
    ParameterGroupCollection entries;
    string key;

    public TranslationGroup(string key, IEnumerable<Element> elements) : this()
    {
        Guard.DenyNull(key, ResourceStrings.abp(-1266336963), false);
        this.key = key;
        CollectionHelper.AddRange<Element>(entries, elements);
    }
    TranslationGroup()
    {
        entries = new ParameterGroupCollection();
    }
    public ParameterGroupCollection GetEntries()
    {
        return this.entries;
    }

    public string GetKey()
    {
        return this.key;
    }


    public override string ToString()
    {
        return StringHelper.Format(ResourceStrings.abp(-1266336810), new object[] { key });
    }
}
