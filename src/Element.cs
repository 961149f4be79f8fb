/*
 * One translatable text: its id, its name and its texts per culture.
 */
using System.Collections.Generic;

internal sealed class Element
{
    private string id;
    private string name;
    private LocalizedItemCollection items = new LocalizedItemCollection();

    public Element(string id, string name, IEnumerable<LocalizedItem> texts)
    {
        this.id = id;
        this.name = name;
        foreach (LocalizedItem text in texts)
        {
            this.items.Add(text);
        }
    }

    public string GetId()
    {
        return this.id;
    }

    public string GetName()
    {
        return this.name;
    }

    public LocalizedItemCollection GetItems()
    {
        return this.items;
    }
}
